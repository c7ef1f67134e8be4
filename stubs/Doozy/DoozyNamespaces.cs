// Stand-in for the Doozy UI framework (Doozy.Engine, .UI, .UI.Animation): the game only names these namespaces, so they just have to exist.
namespace Doozy.Engine { internal static class EnginePlaceholder { } }
namespace Doozy.Engine.UI { internal static class UIPlaceholder { } }
namespace Doozy.Engine.UI.Animation { internal static class AnimationPlaceholder { } }

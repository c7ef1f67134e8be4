// Stand-in for the Unity UI canvas parts: UnityEngine.Canvas and UnityEngine.UI.GraphicRaycaster, switchable Behaviours with no rendering or hit testing.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour
	{
	}
}

// Stand-in for the Unity engine's Animator (UnityEngine): parameters, the current state and IK targets kept as state; no animation graph.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => state != null && (name == state || name.EndsWith("." + state));
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;

		class Store
		{
			public Animator owner;
			public Dictionary<string, object> parameters = new Dictionary<string, object>();
			public Vector3[] ikPos = new Vector3[4];
			public Quaternion[] ikRot = new Quaternion[4];
			public float[] ikPosW = new float[4], ikRotW = new float[4];
			public string state;
			public float stateTime;
		}
		Store store;

		// Kept in one plain object so a copied component (Instantiate) gets its own copy.
		Store Data
		{
			get
			{
				if (store == null) store = new Store { owner = this };
				else if (store.owner != this)
				{
					var o = store;
					store = new Store { owner = this, parameters = new Dictionary<string, object>(o.parameters), ikPos = (Vector3[])o.ikPos.Clone(), ikRot = (Quaternion[])o.ikRot.Clone(),
						ikPosW = (float[])o.ikPosW.Clone(), ikRotW = (float[])o.ikRotW.Clone(), state = o.state, stateTime = o.stateTime };
				}
				return store;
			}
		}

		T Get<T>(string n) => Data.parameters.TryGetValue(n, out var v) && v is T t ? t : default;

		public void SetBool(string name, bool value) => Data.parameters[name] = value;
		public bool GetBool(string name) => Get<bool>(name);
		// A trigger stays set until reset (no state machine consumes it here); GetBool reads it.
		public void SetTrigger(string name) => Data.parameters[name] = true;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Data.state = stateName;
			Data.stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		/// <summary>
		/// The transition duration is ignored and the state switches at once, where Unity blends
		/// into it over that duration.
		/// </summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
			=> Play(stateName, layer, normalizedTimeOffset);

		/// <summary>
		/// The layer index is ignored, and normalizedTime stays at what Play set because nothing
		/// advances it, unlike Unity, where it grows as the state plays.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = Data.state, normalizedTime = Data.stateTime };

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => Data.ikPos[(int)goal] = goalPosition;
		public Vector3 GetIKPosition(AvatarIKGoal goal) => Data.ikPos[(int)goal];
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => Data.ikRot[(int)goal] = goalRotation;
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) => Data.ikPosW[(int)goal] = Mathf.Clamp01(value);
		public float GetIKPositionWeight(AvatarIKGoal goal) => Data.ikPosW[(int)goal];
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) => Data.ikRotW[(int)goal] = Mathf.Clamp01(value);
	}
}

// Stand-in for Unity's Animator: the state last crossed to and the parameters set are kept; nothing is animated.
using System.Collections.Generic;
namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		string state = "";
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => state = stateName;
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => state = stateName;
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
		public bool IsInTransition(int layerIndex) => false;
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		// Without a controller, a state's tag is taken to be its name.
		public bool IsName(string name) => name == state;
		public bool IsTag(string tag) => tag == state;
	}
}

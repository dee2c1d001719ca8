using UnityEngine;

namespace Common {
	/// <summary>
	/// A MonoBehaviour that keeps the one instance of T, which registers itself with SetInstance.
	/// </summary>
	public class SingleMono<T> : MonoBehaviour where T : MonoBehaviour {
		private static T _Instance;
		protected void SetInstance(T instance){
			_Instance=instance;
		}
		public static T GetInstance(){
			return _Instance;
		}
	}
}

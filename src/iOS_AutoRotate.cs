/*
 * Holds a static reference to an iOS_AutoRotate component; Init calls Support.CreateObject only
 * while that reference is still null.
 */
using UnityEngine;

public class iOS_AutoRotate : MonoBehaviour {

		private DeviceOrientation orientation = DeviceOrientation.Unknown;


		private static iOS_AutoRotate _Instance;

		private static void SetOrientation (int __orientation) {
		}

		public static void Init () {
				if (_Instance == null) {
						Support.CreateObject<iOS_AutoRotate> ();
				}
		}

		private void Awake () {
				// Whichever component wakes last overwrites _Instance, so a second component
				// replaces the first.
				_Instance = this;
		}

		// Use this for initialization
		void Start () {
		}


		void FixedUpdate () {
		}

		void AdjustOrientation () {
		}
}

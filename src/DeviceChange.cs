using System;
using UnityEngine;

namespace PN {
	/// <summary>
	/// Polls the device orientation and, while a scene listens (isAlive), raises OnOrientationChange
	/// when it changes.
	/// </summary>
	public class DeviceChange : MonoBehaviour {
		public static bool isAlive = false;
		public static event Action<DeviceOrientation> OnOrientationChange;

		private DeviceOrientation _orientation;

		void Awake() {
			_orientation = Input.deviceOrientation;
		}

		void Update() {
			if (Input.deviceOrientation != _orientation) {
				_orientation = Input.deviceOrientation;
				if (isAlive && OnOrientationChange != null) {
					OnOrientationChange(_orientation);
				}
			}
		}
	}
}

/*
 * Shows a vehicle's remaining trip time in a text label, refreshed once a second by a coroutine,
 * and hides its game object when the vehicle is cleared or its time reaches zero. OnNewTrip
 * supplies the vehicle, and OnEnable resumes ticking for a stored one.
 */
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.gui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.CompilerServices;
using com.evvidor.utils;

namespace EcoFarm
{
	public class TripTimer : MonoBehaviour 
	{
		[SerializeField] Text _timer;
		VehicleVO _vehicle;

		void OnEnable()
		{
			StopAllCoroutines ();
			if (_vehicle != null)
				StartCoroutine (SecondsTicker ());
		}

		void OnDisable()
		{
			StopAllCoroutines ();
		}

		public void OnNewTrip(VehicleVO vehicle)
		{
			_vehicle = vehicle;
			// Unity cannot start a coroutine on an inactive object, so the vehicle is only stored
			// here for OnEnable to resume.
			if (vehicle == null || !gameObject.activeInHierarchy) {
				StopAllCoroutines ();
				gameObject.SetActive (false);
				return;
			}
			_timer.text = Utils.secondsLeftToHuman3 (_vehicle.timeLeft);
			StopAllCoroutines ();
			StartCoroutine (SecondsTicker ());
		}

		IEnumerator SecondsTicker()
		{
			while (_vehicle != null && _vehicle.timeLeft > 0) {
				yield return new WaitForSeconds (1.0f);
				_timer.text = Utils.secondsLeftToHuman3 (_vehicle.timeLeft);
			}
			_vehicle = null;
			StopAllCoroutines ();
			gameObject.SetActive (false);
		}
	}
}

// Stand-in for the motorbike controller kit the player bikes are built from (BikeControl, BikeCamera,
// BikePlayer, BikeAnimation; not the kit): no vehicle physics, each part keeps what it is told.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
	[System.Serializable]
	public class BikeSetting
	{
		public float bikePower;
	}

	public BikeSetting bikeSetting = new BikeSetting();
	public bool activeControl;
}

public class BikeCamera : MonoBehaviour
{
	public Transform target;
	public Transform rider;
	public Transform[] views;

	public void ChangeCameraTarget(Transform bike, Transform biker, Transform[] cameraViews)
	{
		target = bike;
		rider = biker;
		views = cameraViews;
	}
}

public class BikePlayer : MonoBehaviour
{
	public GameObject BikerMan;
	public Transform[] cameraViews;
}

/// <summary>The rider: Crash throws it off the bike, and it keeps that it crashed.</summary>
public class BikeAnimation : MonoBehaviour
{
	public bool crashed;
	public void Crash() { crashed = true; }
}

// Plain stand-ins for the Realistic Car Controller asset (RCC_*): settings and flags only, since
// no car physics runs here.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCC_Settings
{
	public enum ControllerType { Mobile }

	public static RCC_Settings Instance { get; } = new RCC_Settings();
	public ControllerType controllerType;
	public bool useSteeringWheelForSteering, useAccelerometerForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl;
}

public class RCC_AICarController : MonoBehaviour
{
}

public static class RCC_CreateAudioSource
{
	// A child object of that name holding an AudioSource set up from the arguments.
	public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
	{
		var child = new GameObject(audioName);
		child.transform.SetParent(go.transform, false);
		var source = child.AddComponent<AudioSource>();
		source.clip = audioClip;
		source.loop = loop;
		source.volume = volume;
		if (playNow)
			source.Play();
		return source;
	}
}

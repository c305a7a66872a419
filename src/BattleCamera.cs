using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Moves the camera back and forth along the waypoint path without end, and lays a random shake
/// that fades out on top of it.
/// </summary>
public class BattleCamera : MonoBehaviour {

	[SerializeField] bool LookAtDummy = false;
	[SerializeField] GameObject DummyCamLookAt;
	[SerializeField] GameObject []CameraWaypoints;
	[SerializeField] float Duration;
	[SerializeField] int Resolution;
	Vector3[] Waypoints;

	
	private float startShakeTime = 0;
	private float finishShakeTime = 0;
	
	//Esta variable nos da la posicion de la camara al comenzar a temblar
	// - Útil para que la camara comience a temblar desde el punto en el que estaba antes de temblar
	private Vector3 startShakePosition;
	
	//Esta variable nos da la posicion de la camara cuando el temblor termine
	private Vector3 originalPosition;
	
	//Variable que nos dice si estamos temblando
	// - Nesecario para evitar que se acumulen llamadas a temblar
	private bool isShaking = false;
	
	//Variable que contiene un offset que debe añadirse a la posicion de la camara, esto con el objetivo de que la camara o mire a la nada
	private Vector3 offsetShakeCamera = Vector3.zero;

	// Use this for initialization
	void Start () {
		
		// Needs at least one waypoint. The camera starts on the first one.
		transform.position = CameraWaypoints[0].transform.position;
		transform.localRotation = CameraWaypoints[0].transform.localRotation;

        startShakePosition = transform.position;
		originalPosition = transform.position;
        
		CreateTweens();
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilds the path from the waypoints' current positions.
		if(Input.GetKeyUp( KeyCode.A )){
			RecalculateWayPoints();
			CreateTweens();
		}

		if(LookAtDummy)
			transform.LookAt(DummyCamLookAt.transform.position);
	}

	
	/*
	esta mierda se ejecuta despues de la actualización de la camara
	De esta forma podemos hacer el temblor exactamente donde esta la camara
	lin la misma estructura de un update normal
	*/
	private void LateUpdate()
	{
		if (isShaking)
		{
			// t is the seconds since Shake was called, and Lerp clamps it to 1. After the first
			// second, each new offset therefore applies at full size at once.
			transform.position = Vector3.Lerp(startShakePosition, startShakePosition + offsetShakeCamera, Time.time - startShakeTime);
		}
	}
	
	
	//Llamar a esta función para iniciar el efecto de temblor de camara
	public void Shake(float duration, float magnitude)
	{
		// Calls made during a shake are ignored, not queued.
		if (isShaking)
			return;

		isShaking = true;
		originalPosition = transform.position;
		startShakePosition = transform.position;
		startShakeTime = Time.time;
		
		StartCoroutine(ShakeTimer(duration, magnitude));
	}
	
	
	//El corazon real del temblor
	IEnumerator ShakeTimer(float duration, float magnitude)
	{
		float elapsed = 0.0f;
		
		float xSign = 1.0f;
		float ySign = 1.0f;
		float zSign = 1.0f;

		// Each axis starts with a random sign. The loop flips all three signs every step, so the
		// offsets alternate direction.
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
			xSign = -1;
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
			ySign = -1;
		if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
			zSign = -1;
		
		while (elapsed < duration)
		{
			float randomWait = UnityEngine.Random.Range(0.05f, 0.15f);
			
			xSign = xSign * -1;
			ySign = ySign * -1;
			zSign = zSign * -1;

        
			// The amplitude shrinks linearly with the time left, and x gets half of it. For
			// example, magnitude 2, duration 1 and elapsed 0.4 give up to 0.6 on x and 1.2 on the
			// other axes.
			float x = UnityEngine.Random.Range(0.0f, 1.0f) * magnitude * 0.5f * (duration - elapsed) * xSign;
			float z = UnityEngine.Random.Range(0.0f, 1.0f) * magnitude * (duration - elapsed) * ySign;
			float y = UnityEngine.Random.Range(0.0f, 1.0f) * magnitude * (duration - elapsed) * zSign;
			
			offsetShakeCamera = new Vector3(x, y, z);

			// elapsed adds up the planned waits of 0.05 to 0.15 s each, not measured frame time.
			elapsed += randomWait;

			yield return new WaitForSeconds(randomWait);
            startShakePosition = this.transform.position;
		}
		
		finishShakeTime = Time.time;
        offsetShakeCamera = Vector3.zero;
		isShaking = false;
	}



	void RecalculateWayPoints(){
		var cams = new List<Vector3>();
		foreach(GameObject cam in CameraWaypoints){
			cams.Add(cam.transform.position);
		}
		Waypoints = cams.ToArray();
	}

	void CreateTweens(){
		
		RecalculateWayPoints();
		
		// Kills earlier tweens on this transform so that a rebuilt path does not run alongside the
		// old one.
		transform.DOKill();
		var tweenParams = new TweenParams().SetEase(Ease.Linear);
		// Duration is one pass. Loops of -1 with Yoyo run the path forward and back forever.
		transform.DOPath(Waypoints, Duration, PathType.Linear, PathMode.Full3D, Resolution, Color.cyan)
		.SetAs(tweenParams).SetLoops(-1,LoopType.Yoyo);
	}

}

using UnityEngine;

public class CameraTo3D : MonoBehaviour {
	
	/// <summary>
	/// Per-finger touch state, indexed by fingerId; the array holds six slots, so a touch whose
	/// fingerId is six or more is passed over.
	/// </summary>
	public struct RayHit {
		public bool justEnded;
		public bool enabled;
		public bool hitState;
		public bool firstHit;
		public GameObject firstHitObject;
		public GameObject actualHitObject;
		public Vector2 touchPosition2D;
		public Vector3 touchPosition3D;
		public Vector3 touchPosition3DNormal;
		public TouchPhase touchPhase;
		public float distancia;
	}
	
	public bool showTouchesInfo = false;
	public bool showGameInfo = false;
	public float updateInterval = 0.5f;

	public bool sendMessages = true;
	
	/// <summary>
	/// Indexed directly by Input.touches[i].fingerId in TouchesManager.
	/// </summary>
	private RayHit[] TouchesInfo = new RayHit[6];
	
	private RaycastHit RayHitInfo;
	
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
	private string showFPS;
	private Color showFPS_Color;
	
	public void enableMessagesSending (bool enable){
		sendMessages = enable;
	}
	
	public bool getTouchesInfo_enabled(int index)
	{
		return TouchesInfo[index].enabled;
	}
	
	public bool getTouchesInfo_hitState(int index)
	{
		return TouchesInfo[index].hitState;
	}
	
	public bool getTouchesInfo_firstHit(int index)
	{
		return TouchesInfo[index].firstHit;
	}
	
	public GameObject getTouchesInfo_firstHitObject(int index)
	{
		return TouchesInfo[index].firstHitObject;
	}
	
	public GameObject getTouchesInfo_actualHitObject(int index)
	{
		return TouchesInfo[index].actualHitObject;
	}
	
	public Vector2 getTouchesInfo_touchPosition2D(int index)
	{
		return TouchesInfo[index].touchPosition2D;
	}
	
	public Vector3 getTouchesInfo_touchPosition3D(int index)
	{
		return TouchesInfo[index].touchPosition3D;
	}
	public Vector3 getTouchesInfo_touchPosition3DNormal(int index)
	{
		return TouchesInfo[index].touchPosition3DNormal;
	}
	
	public TouchPhase getTouchesInfo_touchPhase(int index)
	{
		return TouchesInfo[index].touchPhase;
	}
	
	public float getTouchesInfo_distancia(int index)
	{
		return TouchesInfo[index].distancia;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		if(showGameInfo)
		{
			timeleft = updateInterval;  
		}
		resetTouchesInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	
		TouchesManager();
		
		if(showGameInfo)
		{
			timeleft -= Time.deltaTime;
			// Sums instantaneous rates scaled by timeScale; dividing by frames gives the mean over
			// the interval, e.g. 30 frames summing 1800 give 60 FPS.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// display two fractional digits (f2 format)
				float fps = accum/frames;
				showFPS = string.Format("{0:F2} FPS",fps);
				
				// Below 10 shows red, 10 up to 30 yellow, 30 and above green.
				if(fps < 10){
					showFPS_Color = Color.red;
				}else if(fps < 30){
					showFPS_Color = Color.yellow;
				}else{
					showFPS_Color = Color.green;
				}
				
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
	}
	
	void OnGUI()
	{

		if(showTouchesInfo)
		{
			GUI.Label( new Rect(10,Screen.height/2,600,50), "touchCount: " + Input.touchCount + " deviceOrientation: " + Input.deviceOrientation + " touches: " + Input.touches.Length + " FPS1: " + 1.0f / Time.deltaTime + " FPS2: " + Time.captureFramerate );
			
			// Lists only slots 0 to 4 of the six.
			for (int i = 0;i<5;i++)
			{	
				GUI.Label( new Rect(10,(i+1)*15,700,50), "Enabled (" + TouchesInfo[i].enabled + ") hitState: (" + TouchesInfo[i].hitState + ") firstHit: (" + TouchesInfo[i].firstHit + ") Hit iD: () TouchPhase: (" + TouchesInfo[i].touchPhase + ") justEnded: (" + TouchesInfo[i].justEnded );	
			}
		}
		
		if(showGameInfo)
		{
			GUI.color = Color.white;
			GUI.Label( new Rect(10,10,700,50), "FPS: " +  Mathf.Round(1.0f / Time.deltaTime) );
			
			GUI.color = showFPS_Color;
			GUI.Label( new Rect(10,25,700,50), "FPS: " +  showFPS );
		}
	}
	
	
	
	/// <summary>
	/// Casts a ray from the screen point and returns the hit object, or null when nothing is hit.
	/// OriginalHitObject is the object hit when the finger went down, and PreviousHitObject is the
	/// one hit last frame. Together they choose which message is sent.
	/// </summary>
	GameObject  EmiteRayo(Vector2 Posicion, TouchPhase touchPhase, GameObject OriginalHitObject, bool PreviousHitState, ref Vector3 ImpactPoint, ref Vector3 Normal, ref float Distance, GameObject PreviousHitObject, int fingerID)
	{
		Ray ray = GetComponent<Camera>().ScreenPointToRay(Posicion);

		bool EsElMismoCollider = false;
		bool MismoObjetoAnterior = false;
		// Stays false unless both objects exist, so a finger that began over nothing never counts
		// as still on its first object.
		if(OriginalHitObject && PreviousHitObject)
		{
			if(PreviousHitObject.GetInstanceID() == OriginalHitObject.GetInstanceID())
			{
				MismoObjetoAnterior = true;
			}else{
				MismoObjetoAnterior = false;
			}
		}
		// The first cast only tests for a hit; the second fills RayHitInfo, which is a field, so
		// its contents persist between calls.
		if (Physics.Raycast(ray))
		{
			
			Physics.Raycast(ray, out RayHitInfo);
			
			ImpactPoint = RayHitInfo.point;
			
			Normal = RayHitInfo.normal;
			
			Distance = RayHitInfo.distance;
			
			
			// On Began nothing can be compared yet, so EsElMismoCollider stays false.
			if(touchPhase != TouchPhase.Began)
			{
				if(OriginalHitObject)
				{
					if(RayHitInfo.collider.gameObject.GetInstanceID() == OriginalHitObject.GetInstanceID())
					{
						EsElMismoCollider = true;
					}else{
						EsElMismoCollider = false;
					}
				}
			}
			
			if(sendMessages)
			{
				if (touchPhase == TouchPhase.Began)
				{	
					// Fired on any hit on Began, before any state for this finger is compared.
					RayHitInfo.collider.gameObject.SendMessage("OnTouchDown",fingerID,SendMessageOptions.DontRequireReceiver);
				}
				
				
				// Drag when the ray still hits the first object and last frame's object was it
				// too; Enter when it hits the first object again after leaving it. When the ray hits
				// another object, Exit goes to the first object as the finger leaves it, and Over
				// to the object now hit.
				if (touchPhase == TouchPhase.Moved)
				{
					if(EsElMismoCollider)
					{
						if(MismoObjetoAnterior)
						{
							RayHitInfo.collider.gameObject.SendMessage("OnTouchDrag",fingerID,SendMessageOptions.DontRequireReceiver);
						}else{//si el hit es de un objeto diferente
							RayHitInfo.collider.gameObject.SendMessage("OnTouchEnter",fingerID,SendMessageOptions.DontRequireReceiver);
						}
					}else{//si el hit no es el mismo objeto, tenemos que eliminar el anterior y añadir un hit al objeto actual
						if(MismoObjetoAnterior)
						{
							OriginalHitObject.SendMessage("OnTouchExit",fingerID,SendMessageOptions.DontRequireReceiver);
						}else{
							RayHitInfo.collider.gameObject.SendMessage("OnTouchOver",fingerID,SendMessageOptions.DontRequireReceiver);
						}		
					}
				}

				
				//es necesario comprobar el estado ( PreviousHitState ) porque el estado se reinicia en el endtouches y hay que volver a comprobar si es el mismo objeto, igual que con el OriginalHitObject y el PreviousHitObject
				if (touchPhase == TouchPhase.Stationary)
				{
					
					if(EsElMismoCollider)
					{
						if(MismoObjetoAnterior)
						{
							RayHitInfo.collider.gameObject.SendMessage("OnTouchDrag",fingerID,SendMessageOptions.DontRequireReceiver);
						}else{//si el hit es de un objeto diferente
							RayHitInfo.collider.gameObject.SendMessage("OnTouchEnter",fingerID,SendMessageOptions.DontRequireReceiver);
						}
					}else{//si el hit no es el mismo objeto, tenemos que eliminar el anterior y añadir un hit al objeto actual
						if(MismoObjetoAnterior)
						{
							OriginalHitObject.SendMessage("OnTouchExit",fingerID,SendMessageOptions.DontRequireReceiver);
						}else{
							RayHitInfo.collider.gameObject.SendMessage("OnTouchOver",fingerID,SendMessageOptions.DontRequireReceiver);
						}		
					}
					
				}
				
	
				// Release is only reported when the finger lifts over the object it first touched.
				if (touchPhase == TouchPhase.Ended)
				{
					if(EsElMismoCollider)
					{
						RayHitInfo.collider.gameObject.SendMessage("OnTouchUp",fingerID,SendMessageOptions.DontRequireReceiver);
					}
				}
				
	
				if (touchPhase == TouchPhase.Canceled)
				{
					if(EsElMismoCollider)
					{
						RayHitInfo.collider.gameObject.SendMessage("OnTouchUp",fingerID,SendMessageOptions.DontRequireReceiver);
					}	
				}
			}
			//////////////////// devuelve el ultimo objeto con el que se ha intersectado el collider  
			return RayHitInfo.collider.gameObject;
		}else{
			
			//////////////////// envia el mensaje de que el dedo ha salido de un objeto al que se le habian enviado mensajes antes  
			if(sendMessages)
			{
				// With no hit, Exit goes to the first object only if it was also hit last frame,
				// so the exit is sent once.
				if(MismoObjetoAnterior)
				{
					OriginalHitObject.SendMessage("OnTouchExit",fingerID,SendMessageOptions.DontRequireReceiver);
				}
			}

			//////////////////// si no es ningun objeto devuelve null  
			return null;
		}
	}
	
	
	/// <summary>
	/// endTouches runs first so slots left over from an earlier Ended or Canceled phase are cleared
	/// before this frame's touches fill them.
	/// </summary>
	void TouchesManager()
	{
		endTouches();
		for(int i=0; i < Input.touchCount; i++)
		{
			if(Input.touches[i].fingerId >= TouchesInfo.Length) continue;
			TouchesInfo[Input.touches[i].fingerId].enabled = true;
			TouchesInfo[Input.touches[i].fingerId].touchPhase = Input.touches[i].phase;
			TouchesInfo[Input.touches[i].fingerId].touchPosition2D = Input.touches[i].position;
			
			if( TouchesInfo[Input.touches[i].fingerId].touchPhase == TouchPhase.Began )
			{
				// On Began the hit object becomes both the first and current object, and hitState
				// and firstHit say whether anything was hit.
				TouchesInfo[Input.touches[i].fingerId].hitState = TouchesInfo[Input.touches[i].fingerId].firstHit = (TouchesInfo[Input.touches[i].fingerId].firstHitObject = TouchesInfo[Input.touches[i].fingerId].actualHitObject = EmiteRayo(Input.touches[i].position, Input.touches[i].phase, TouchesInfo[Input.touches[i].fingerId].firstHitObject, TouchesInfo[Input.touches[i].fingerId].hitState, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3D, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3DNormal, ref TouchesInfo[Input.touches[i].fingerId].distancia, TouchesInfo[Input.touches[i].fingerId].actualHitObject, Input.touches[i].fingerId)) != null;
				TouchesInfo[Input.touches[i].fingerId].justEnded = true;
			}else if(Input.touches[i].phase != TouchPhase.Ended && Input.touches[i].phase != TouchPhase.Canceled){
				// Later phases update only the current object; the first object is kept for
				// comparison. Ended and Canceled are cast below, once.
				TouchesInfo[Input.touches[i].fingerId].hitState = ((TouchesInfo[Input.touches[i].fingerId].actualHitObject = EmiteRayo(Input.touches[i].position, Input.touches[i].phase, TouchesInfo[Input.touches[i].fingerId].firstHitObject, TouchesInfo[Input.touches[i].fingerId].hitState, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3D, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3DNormal, ref TouchesInfo[Input.touches[i].fingerId].distancia, TouchesInfo[Input.touches[i].fingerId].actualHitObject, Input.touches[i].fingerId)) != null );
			}
		
	
			// Ended and Canceled are handled here. Which branch runs is chosen by justEnded: one
			// path casts, the other clears the slot.
			if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
			{
				
				if(TouchesInfo[Input.touches[i].fingerId].justEnded)
				{
					TouchesInfo[Input.touches[i].fingerId].hitState = ((TouchesInfo[Input.touches[i].fingerId].actualHitObject = EmiteRayo(Input.touches[i].position, Input.touches[i].phase, TouchesInfo[Input.touches[i].fingerId].firstHitObject, TouchesInfo[Input.touches[i].fingerId].hitState, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3D, ref TouchesInfo[Input.touches[i].fingerId].touchPosition3DNormal, ref TouchesInfo[Input.touches[i].fingerId].distancia, TouchesInfo[Input.touches[i].fingerId].actualHitObject, Input.touches[i].fingerId)) != null );
					TouchesInfo[Input.touches[i].fingerId].justEnded = false;
				}else{
					
					TouchesInfo[Input.touches[i].fingerId].justEnded = true;
					// Clears the slot so the next Began for this finger starts from an empty
					// state.
					TouchesInfo[Input.touches[i].fingerId].enabled = false;
					
					TouchesInfo[Input.touches[i].fingerId].firstHit = false;
					TouchesInfo[Input.touches[i].fingerId].firstHitObject = null;
					TouchesInfo[Input.touches[i].fingerId].actualHitObject = null;
					TouchesInfo[Input.touches[i].fingerId].hitState = false;
					
					TouchesInfo[Input.touches[i].fingerId].touchPhase = Input.touches[i].phase;
				}
			}
		}
	}
	
	public void endTouches()
	{
		for(int i = 0;i < TouchesInfo.Length;i++)
		{
			// A slot that has not been flagged as ended is cleared, and the flag is then set.
			if(!TouchesInfo[i].justEnded)
			{
				TouchesInfo[i].justEnded = true;
				TouchesInfo[i].enabled = false;
				TouchesInfo[i].firstHit = false;
				TouchesInfo[i].firstHitObject = null;
				TouchesInfo[i].actualHitObject = null;
				TouchesInfo[i].hitState = false;
			}
			
			if(TouchesInfo[i].enabled)
			{
				// A slot whose last phase was Ended or Canceled is cleared before new input is
				// read.
				if( TouchesInfo[i].touchPhase == TouchPhase.Ended || TouchesInfo[i].touchPhase == TouchPhase.Canceled)
				{
					TouchesInfo[i].justEnded = true;
					TouchesInfo[i].enabled = false;
					TouchesInfo[i].firstHit = false;
					TouchesInfo[i].firstHitObject = null;
					TouchesInfo[i].actualHitObject = null;
					TouchesInfo[i].hitState = false;
				}
			}
		}
	}
	
	public void resetTouchesInfo()
	{
		// Every slot starts out disabled, flagged as ended, with phase Ended, so no slot counts as
		// an active touch before the first frame.
		for(int i=0; i < TouchesInfo.Length; i++)
		{
			TouchesInfo[i].justEnded = true;
			TouchesInfo[i].enabled = false;
			TouchesInfo[i].hitState = false;
			TouchesInfo[i].firstHit = false;
			TouchesInfo[i].firstHitObject = null;
			TouchesInfo[i].actualHitObject = null;
			TouchesInfo[i].touchPosition2D = new Vector2(0,0);
			TouchesInfo[i].touchPosition3D = new Vector3(0,0,0);
			TouchesInfo[i].touchPhase = TouchPhase.Ended;
		}
	}
}

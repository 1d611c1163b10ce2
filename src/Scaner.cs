/*
 * Drives the scanner tool for fracture treatment. InitInstrument must run first: it finds the
 * Fractures component on the disease object, the camera filters and MouseDrag, and subscribes
 * OnDrag and OnDragEnd. StartThreatment scales up the fracture display, enables the collider,
 * plays a speech line and starts a delayed finger tutorial that drags from the scanner to an
 * unfound fracture. While dragged, the scanner and its camera follow the pointer and each fracture
 * waypoint under the scanner is marked once; when the count reaches the number of active
 * fractures, treatment is done, plaster is activated and the scanner is hidden. Releasing turns
 * the red light back on and the filters off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Localization;
using OBTAVEL_Tutorials;

public class Scaner : MonoBehaviour, IInstrument
{
	[SerializeField] private Transform _fractureIC;
	public MeshRenderer mesh;
	public Transform _scanerCamera;
	public GameObject redLight, greenLight;
	RaycastHit2D hit;
	public int countFracture;

	private FingerTutorial _finger;
	private Coroutine _helper;
	private bool _isFirstFracture = true;
	private Collider2D _collider;
	private CameraFilterPack_TV_Chromatical _chromaticalCamFilter;
	private CameraFilterPack_TV_Distorted _distoredCamFilter;
	private Fractures _fractures;
	private MouseDrag _touchController;
	private PeppaAmbulance _hippyAmbulance;
	private AnimPatient _patientAnimController;
	bool isPlaySound = true;
	private float _scanner_z_pos = -15.0f;
	private int _priority;
	private DiseaseType _diseaseType;
	private ThreatmentState _threatmentState;

	public ThreatmentState GetThreatmentState()
	{
		return _threatmentState;
	}

	public DiseaseType GetDiseaseType()
	{
		return _diseaseType;
	}

	public int GetPriority()
	{
		return _priority;
	}

	public void EnableInstrument()
	{
		enabled = true;
	}

	public GameObject GetInstrumentObject()
	{
		return gameObject;
	}
	
	public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
	{
		_patientAnimController = animPatient;
		_hippyAmbulance = hippyAmbulance;
		// The disease must be a MonoBehaviour with Fractures on the same GameObject; any other
		// IDisease makes this cast throw.
		_fractures = ((MonoBehaviour) disease).GetComponent<Fractures>();
		_collider = GetComponent<Collider2D>();
		_chromaticalCamFilter = _scanerCamera.GetComponent<CameraFilterPack_TV_Chromatical>();
		_distoredCamFilter = _scanerCamera.GetComponent<CameraFilterPack_TV_Distorted>();
		_touchController = GetComponent<MouseDrag>();
		_touchController.OnTouchDrag += OnDrag;
		_touchController.OnTouchUp += OnDragEnd;
		mesh.sortingLayerName = "Inventar";
		mesh.sortingOrder = 100;
		redLight.SetActive(true);
		greenLight.SetActive(false);
	}

	public void StartThreatment()
	{
		_fractureIC.DOScale(1, 1);
		_collider.enabled = true;
		StartSpeechTutorial();
		StartFingerTutorial();
		_threatmentState = ThreatmentState.InProgress;
	}

	public void StartSpeechTutorial()
	{
		_hippyAmbulance.Speak("hp-26");
	}

	IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
	{
		yield return new WaitForSeconds(secondToWait);
		onWaitingEnd?.Invoke();
	}

	public void StartFingerTutorial(float delay = 2f) 
	{
		var dragRoute = new Vector3[]
		{
			transform.position,
			_fractures.GetUnfoundFracture().position
		};

		// The coroutine is kept so the first drag can cancel a tutorial that has not appeared yet.
		_helper = StartCoroutine(Waiter(delay, () => 
		{
			// SetLoops(-1) repeats the drag hint until Stop is called.
			_finger = new FingerTutorial(new Drag(dragRoute, 1.0f, PathType.Linear, PathMode.Full3D).SetLoops(-1));
			_finger.Play();
		}));
	}

	void  OnMouseDown()
	{
		AudioController.PlaySound ("Skaner");
	}
	
	void OnDrag()
	{
		Vector3 touchPosition = Camera.main.ScreenToWorldPoint( Input.mousePosition);
		// The scanner sits 2.4 units left of the pointer; its camera is placed at z -15 and the
		// scanner itself at z -5.
		_scanerCamera.position = new Vector3 (touchPosition.x - 2.4f, touchPosition.y, _scanner_z_pos);
		transform.position = new Vector3 (touchPosition.x - 2.4f, touchPosition.y, -5);
		_chromaticalCamFilter.enabled = true;
		_distoredCamFilter.enabled = true;

		_scanerCamera.position = new Vector3 (_scanerCamera.position.x, _scanerCamera.position.y, _scanner_z_pos);
		StopCoroutine(_helper);
		// _finger stays null until the delay has passed, so a drag in the first 2 seconds skips
		// Stop.
		_finger?.Stop();
		redLight.SetActive (false);
		greenLight.SetActive (true);

		// Only the first Fracture-tagged collider under the scanner's position is handled in each
		// drag frame.
		Collider2D[] colliders = Physics2D.OverlapPointAll (this.transform.position);
		if (colliders.Length > 0)
		{
			if (colliders.Any(c => c.tag == "Fracture"))
			{
				var collider = colliders.First(c => c.tag == "Fracture");
				Waypoint waypoint = collider.transform.GetComponent<Waypoint> ();
				// IsActive marks a fracture that has been found, so dragging over it again does
				// not count it twice.
				if (waypoint.IsActive == false)
				{
					// The first find starts the pain animation and, when more than one fracture is
					// active, adds a speech hint.
					if (_isFirstFracture)
					{
						_patientAnimController.FillPain();
						if (_fractures.ActiveFractures.Count > 1)
						{
							_hippyAmbulance.Speak("hp-27");
						}
						_isFirstFracture = false;
					}
					
					waypoint.IsActive = true;
					waypoint.GetComponent <ParticleSystem> ().Play ();
					countFracture++;
					// For example, with 2 active fractures the second distinct waypoint brings
					// countFracture to 2 and ends the treatment.
					if (countFracture >= _fractures.ActiveFractures.Count) {
						transform.DOMoveX (15, 1, true);
						_threatmentState = ThreatmentState.Done;
						gameObject.SetActive(false);
						_fractures.ActivateGips();
						this.gameObject.SetActive (false);
						AudioController.StopSound ("Skaner");
					}				
				}
			}
		}
	}

	void OnDragEnd ()
	{
		AudioController.StopSound ("Skaner");
		redLight.SetActive (true);
		greenLight.SetActive (false);
		_chromaticalCamFilter.enabled = false;
		_distoredCamFilter.enabled = false;
		// Moves the scanner camera to z 10 on release, away from the -15 it uses while dragging.
		_scanerCamera.transform.position = new Vector3 (_scanerCamera.position.x, _scanerCamera.position.y, 10);
	
	}
}

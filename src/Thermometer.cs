/*
 * A thermometer tool driven by drag input. StartThreatment enables the collider and speaks a line.
 * Each drag raycasts at the thermometer's own position. Touching an object tagged Mouse hides the
 * listed parts, plays the reading animation and starts FinishReading once. After 1.5 seconds,
 * FinishReading marks the treatment Done and deactivates both the thermometer and
 * thermometerMouse. StartFingerTutorial only logs, so no hint is shown.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Thermometer : MonoBehaviour, IInstrument
{
    private int _priority = 8;
    private DiseaseType _diseaseType = DiseaseType.Temperature;
    [SerializeField] private Transform _temperatureIC;
    [SerializeField] private List<GameObject> _thermometerParts;
    RaycastHit2D hit;
    public Animator anim;
    bool isReadingStarted;
    public GameObject thermometerMouse;
    private Collider2D _collider;
    private MouseDrag _touchController;
    private PeppaAmbulance _hippyAmbulance;
    private AnimPatient _patientAnimController;
    private ThreatmentState _threatmentState;
    
    public ThreatmentState GetThreatmentState() => _threatmentState;
    public DiseaseType GetDiseaseType() => _diseaseType;
    public int GetPriority() => _priority;
    public GameObject GetInstrumentObject() => gameObject;
    public void EnableInstrument() => enabled = true;

    /// <summary>
    /// The disease argument is not used. As with other subscriptions here, repeated calls add
    /// OnDrag again.
    /// </summary>
    public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
    {
        _patientAnimController = animPatient;
        _hippyAmbulance = hippyAmbulance;
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
        _touchController.OnTouchDrag += OnDrag;
    }

    public void StartThreatment()
    {
        _patientAnimController.FillAlleviation();
        _temperatureIC.transform.DOScaleX(1, 1);
        _collider.enabled = true;
        StartSpeechTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-22");
    }

    private IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    /// <summary>
    /// The delay is ignored and no finger hint is created.
    /// </summary>
    public void StartFingerTutorial(float delay = 2f)
    {
        Debug.Log("AerosolTutorial");
    }


    void CheckTemperature()
    {
        // Each listed part is hidden before the reading animation plays.
        foreach (var item in _thermometerParts)
        {
            item.SetActive(false);
        }
        anim.SetBool("isPlay", true);
    }

    private void OnDrag()
    {
        // With a zero direction the 100 distance has no effect. Only colliders at the
        // thermometer's own position are tested.
        hit = Physics2D.Raycast(transform.position,Vector2.zero, 100f);
        if (hit.collider && hit.transform.tag == "Mouse")
        {
            AudioManagerAmbulance.isThermometer = true;
            // The target collider goes off after the first hit. isReadingStarted also ensures the
            // finish coroutine starts only once.
            hit.collider.enabled = false;
            CheckTemperature();
            if (!isReadingStarted) 
            {
                StartCoroutine(FinishReading());
                isReadingStarted = true;
            }
        }
    }

    IEnumerator FinishReading()
    {
        // During these 1.5 seconds GetThreatmentState still reports InProgress.
        yield return new WaitForSeconds(1.5f);
        transform.DOScale(0, 0.5f);
        _threatmentState = ThreatmentState.Done;
        gameObject.SetActive(false);
        anim.SetBool("isPlay", false);
        thermometerMouse.SetActive(false);
    }
}

/*
 * A drag-driven tool for treating cuts. InitInstrument stores the patient and ambulance
 * references, takes the Cuts component from the disease and subscribes OnDrag to the MouseDrag
 * event, so it must run before StartThreatment uses those references. StartThreatment enables the
 * collider, speaks a line and schedules a looping finger hint. Each drag then raycasts at pointHit
 * to place staples. Once countScobie reaches the Cuts StaplesCount, the state becomes Done and the
 * object is deactivated.
 */
using System;
using System.Collections;
using DG.Tweening;
using OBTAVEL_Tutorials;
using UnityEngine;

public class Stapler : MonoBehaviour, IInstrument
{
    private int _priority = 4;
    private DiseaseType _diseaseType = DiseaseType.Cuts;
    [SerializeField] private Transform _cutIC;
    public GameObject pointHit;
    public Animator anim;
    public int countScobie;
    private FingerTutorial _finger;
    private Coroutine _helper;
    public Cuts _cuts;
    private Collider2D _collider;
    private MouseDrag _touchController;
    public Action<string> OnSpeechAction;
    private ThreatmentState _threatmentState;
    private PeppaAmbulance _hippyAmbulance;
    private AnimPatient _patientAnimController;

    public ThreatmentState GetThreatmentState() => _threatmentState;
    public DiseaseType GetDiseaseType() => _diseaseType;
    public int GetPriority() => _priority;
    public GameObject GetInstrumentObject() => gameObject;
    public void EnableInstrument() => enabled = true;
    public Action<string> GetOnSpeechAction() => OnSpeechAction;

    public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
    {
        _patientAnimController = animPatient;
        _hippyAmbulance = hippyAmbulance;
        // The disease is cast to MonoBehaviour to reach its Cuts component. A disease that is not
        // a MonoBehaviour throws InvalidCastException here.
        _cuts = ((MonoBehaviour) disease).GetComponent<Cuts>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
        // The handler is added on every call and is not removed in this class, so a second
        // InitInstrument call makes OnDrag run twice per drag.
        _touchController.OnTouchDrag += OnDrag;
    }

    public void StartThreatment()
    {
        _patientAnimController.FillAlleviation();
        PainPoint.disease = "cuts";
        _cutIC.transform.DOScaleX(1, 1);
        _collider.enabled = true;
        StartSpeechTutorial();
        StartFingerTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }


    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-19");
    }

    private IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay = 2f)
    {
        Debug.Log("StaplerTutorial");
        // The route is fixed now, from the stapler's current position to whichever cut is active
        // at this moment, not when the hint appears.
        Vector3[] dragRoute = {transform.position, _cuts.GetActiveCut().position};
        _helper = StartCoroutine(Waiter(delay, () =>
        {
            // SetLoops(-1) repeats the drag hint until OnDrag calls Stop.
            _finger = new FingerTutorial(new Drag(dragRoute, 1f).SetLoops(-1));
            _finger.Play();
        }));
    }

    private void OnDrag()
    {
        // A drag before the delay ends stops the coroutine, so the hint never starts. A drag after
        // it ends stops the running hint instead.
        if (_helper != null)
        {
            StopCoroutine(_helper);
        }

        if (_finger != null)
        {
            _finger.Stop();
        }

        // A ray with zero direction only tests colliders overlapping the pointHit position.
        RaycastHit2D hit = Physics2D.Raycast(pointHit.transform.position, Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.transform.tag == "Scobie")
            {
                AudioManagerAmbulance.isStapler = true;
                _cuts.ResizeCut();
                countScobie++;
                anim.SetBool("isPlay", true);
                hit.transform.GetComponent<SpriteRenderer>().enabled = true;
                // Turning off the staple point's collider lets each point count once. With
                // StaplesCount 3, the third distinct point hit finishes treatment.
                hit.collider.enabled = false;
                _patientAnimController.FillPain();
                if (countScobie >= _cuts.StaplesCount)
                {
                    transform.DOMoveX(15, 1, true);
                    _threatmentState = ThreatmentState.Done;
                    gameObject.SetActive(false);
                }
            }
            else
            {
                // Hitting a collider without the Scobie tag stops the animation. A miss leaves
                // isPlay unchanged.
                anim.SetBool("isPlay", false);
            }
        }
    }
}

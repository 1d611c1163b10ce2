/*
 * Temperature instrument: InitInstrument hooks its drag handler, StartThreatment enables its
 * collider and plays a speech line, and the treatment ends the first time the pill is dropped on a
 * target tagged Pill.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Pill : MonoBehaviour, IInstrument
{
    RaycastHit2D hit;
    Collider2D _collider;
    MouseDrag _touchController;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    ThreatmentState _threatmentState;

    int _priority = 9;
    DiseaseType _diseaseType = DiseaseType.Temperature;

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

    public GameObject GetInstrumentObject()
    {
        return gameObject;
    }

    public void EnableInstrument()
    {
        this.enabled = true;
    }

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
        // State moves to InProgress here and to Done only in OnDrag; before this call it holds the
        // enum's default.
        _threatmentState = ThreatmentState.InProgress;
        _collider.enabled = true;
        StartSpeechTutorial();
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-23");
    }

    IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay = 2f)
    {
        // Only logs; no finger hint is shown for the pill.
        Debug.Log("PillTutorial");
    }

    void OnDrag()
    {
        // A zero direction makes this a point test: it hits a collider lying under the pill's own
        // position.
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
        if (hit.collider != null)
        {
            // Deactivating right after starting the shrink tween hides the pill at once, and
            // GetThreatmentState reports Done from then on.
            if (hit.transform.tag == "Pill")
            {
                AudioManagerAmbulance.isPill = true;
                hit.collider.enabled = false;
                transform.DOScale(0, 0.2f);
                _patientAnimController.FillAlleviation();
                _threatmentState = ThreatmentState.Done;
                gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Ice is the instrument for the Temperature disease, with priority 10. InitInstrument stores the
 * ambulance and the patient animation, fetches the collider and subscribes OnDrag to MouseDrag's
 * per-frame drag event. StartThreatment marks the treatment InProgress, sets PainPoint.disease to
 * "injury", enables the collider and calls Speak. On each drag frame OnDrag raycasts at the ice's
 * position, and a hit on a target tagged "Ice" completes the treatment in one step.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drag-to-use instrument for the temperature disease: a single drop on the forehead target tagged
/// "Ice" cools it and completes the treatment.
/// </summary>
public class Ice : MonoBehaviour, IInstrument
{
    RaycastHit2D hit;
    Collider2D _collider;
    MouseDrag _touchController;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    ThreatmentState _threatmentState;

    int _priority = 10;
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
        _threatmentState = ThreatmentState.InProgress;
        PainPoint.disease = "injury";
        // _collider is fetched in InitInstrument, so that call must come first or this line
        // throws.
        _collider.enabled = true;
        StartSpeechTutorial();
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-24");
    }

    void OnDrag()
    {
        // The drop point is the ice's own centre, as with the pill.
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
        // With no collider at that point, hit.collider is null and nothing changes until a later
        // drag frame.
        if (hit.collider != null)
        {
            if (hit.transform.tag == "Ice")
            {
                AudioManagerAmbulance.isIce = true;
                // Turning the target's collider off keeps later raycasts from finding it again.
                hit.collider.enabled = false;
                transform.DOScale(0, 0.2f);
                _patientAnimController.FillAlleviation();
                PainPoint.disease = string.Empty;
                _threatmentState = ThreatmentState.Done;
                gameObject.SetActive(false);
            }
        }
    }
}

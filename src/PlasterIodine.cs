/*
 * Abrasion instrument: each drop on a target tagged PlasterIodline reveals that plaster, hides its
 * first child and counts it. PlasterReload then returns the instrument to its start so the next
 * abrasion can be covered. The treatment is done once the count reaches the number of active
 * abrasions in the Abrasion component found on the disease's object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PlasterIodine : MonoBehaviour, IInstrument
{
    RaycastHit2D hit;
    int countPlaster;
    SpriteRenderer _spriteRenderer;
    Vector3 _startPosition;
    Abrasion _abrasions;
    Collider2D _collider;
    MouseDrag _touchController;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    ThreatmentState _threatmentState;

    int _priority = 7;
    DiseaseType _diseaseType = DiseaseType.Abrasion;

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
        // Requires the disease to be a MonoBehaviour whose object also carries Abrasion.
        _abrasions = (disease as MonoBehaviour).GetComponent<Abrasion>();
        _startPosition = transform.position;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
        _touchController.OnTouchDrag += OnDrag;
    }

    public void StartThreatment()
    {
        PainPoint.disease = "IodlinePlaster";
        _collider.enabled = true;
        StartSpeechTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-20");
    }

    IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay = 2f)
    {
        Debug.Log("IodinePlasterTutorial");
    }

    void OnDrag()
    {
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
        if (hit.collider != null)
        {
            if (hit.transform.tag == "PlasterIodline")
            {
                AudioManagerAmbulance.isPlasterIodline = true;
                countPlaster += 1;
                hit.transform.GetComponent<SpriteRenderer>().enabled = true;
                // Requires each target to have at least one child; GetChild(0) throws otherwise.
                hit.transform.GetChild(0).gameObject.SetActive(false);
                // Disabling the target's collider keeps it from being hit, and counted, a second
                // time.
                hit.collider.enabled = false;
                StartCoroutine(PlasterReload());
                // Plasters grow to scale 2 for the accident named PumaAmbulance and to scale 1
                // otherwise, over two seconds.
                if (AccidentChooise.accidentName == "PumaAmbulance")
                {
                    hit.transform.DOScale(2, 2);
                }
                else
                {
                    hit.transform.DOScale(1, 2);
                }
                // Example: with two active abrasions the first drop only reloads the instrument
                // and the second finishes.
                if (countPlaster >= _abrasions.ActiveAbrasions.Count)
                {
                    transform.DOMoveX(15, 1, true);
                    _threatmentState = ThreatmentState.Done;
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// For one second after a drop the instrument is hidden and cannot be touched or dragged, then
    /// it reappears at its start position.
    /// </summary>
    IEnumerator PlasterReload()
    {
        yield return new WaitForSeconds(0);
        _spriteRenderer.enabled = false;
        _collider.enabled = false;
        _touchController.enabled = false;
        yield return new WaitForSeconds(1);
        _spriteRenderer.enabled = true;
        _collider.enabled = true;
        _touchController.enabled = true;
        transform.position = _startPosition;
    }
}

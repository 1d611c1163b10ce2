/*
 * Cut instrument: once StartThreatment enables its collider, dropping the plaster onto a target
 * tagged Plaster reveals that target's sprite, removes an object tagged Cut and marks the
 * treatment done. The start position saved in InitInstrument is where PlasterReload returns the
 * plaster.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Plaster : MonoBehaviour, IInstrument
{
    RaycastHit2D hit;
    Vector3 _startPosition;
    SpriteRenderer _spriteRenderer;
    Collider2D _collider;
    MouseDrag _touchController;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    ThreatmentState _threatmentState;

    private int _priority = 5;
    private DiseaseType _diseaseType = DiseaseType.Cuts;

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
        // Saved at setup, so the reload puts the plaster back where it was when initialised, not
        // where StartThreatment finds it.
        _startPosition = transform.position;
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
        _touchController.OnTouchDrag += OnDrag;
    }

    public void StartThreatment()
    {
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
        Debug.Log("PlasterTutorial");
    }

    void OnDrag()
    {
        // Point test at the plaster's own position, using a zero direction.
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
        if (hit.collider != null)
        {
            if (hit.transform.tag == "Plaster")
            {
                AudioManagerAmbulance.isPlaster = true;
                hit.transform.GetComponent<SpriteRenderer>().enabled = true;
                hit.collider.enabled = false;
                // FindGameObjectWithTag returns a single object, so at most one Cut object is
                // removed per drop.
                Destroy(GameObject.FindGameObjectWithTag("Cut"));
                StartCoroutine(PlasterReload());
                // The revealed plaster grows to scale 1 over two seconds.
                hit.transform.DOScale(1, 2);
                _spriteRenderer.enabled = false;
                _collider.enabled = false;
                _touchController.enabled = false;
                _threatmentState = ThreatmentState.Done;
                gameObject.SetActive(false);
            }
        }
    }

    IEnumerator PlasterReload()
    {
        // Waiting zero seconds still yields, so the hiding happens on a later frame, not inside
        // OnDrag.
        yield return new WaitForSeconds(0);
        _spriteRenderer.enabled = false;
        _collider.enabled = false;
        _touchController.enabled = false;
        // After one second the plaster becomes visible, touchable and draggable again at its start
        // position.
        yield return new WaitForSeconds(1);
        _spriteRenderer.enabled = true;
        _collider.enabled = true;
        _touchController.enabled = true;
        transform.position = _startPosition;
    }
}

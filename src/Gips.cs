/*
 * Plaster tool the player drags onto marked spots on a patient's fractures. InitInstrument caches
 * the fracture data, the patient animator and the ambulance, and subscribes OnDrag to the
 * MouseDrag drag event. StartThreatment then enables the collider, queues the spoken hint and
 * marks the treatment in progress. On each drag step, OnDrag probes the point under the tool; a
 * hit on a spot tagged Gips applies a cast there, hides the tool for a second and returns it to
 * point. When countGips reaches the number of active fractures, the state becomes Done and the
 * object is deactivated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;

public class Gips : MonoBehaviour, IInstrument
{
	public Transform point;
    private RaycastHit2D hit;
    /// <summary>
    /// Number of casts applied so far, compared with Fractures.ActiveFractures.Count to finish the
    /// treatment; nothing in this class resets it.
    /// </summary>
    public int countGips;
    
    private MouseDrag _touchController;
    private Collider2D _collider;
    private Fractures _fractures;
    private PeppaAmbulance _hippyAmbulance;
    private AnimPatient _patientAnimController;
    private DiseaseType _diseaseType;
    private ThreatmentState _threatmentState;

    private int _priority = 1;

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
        return this.gameObject;
    }

    public void EnableInstrument()
    {
        this.enabled = true;
    }

    /// <summary>
    /// Must run before StartThreatment and before any drag, because it fills _collider, _fractures
    /// and the other fields those paths use. disease is cast to MonoBehaviour, so it has to be a
    /// component with a Fractures component on the same object.
    /// </summary>
    public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
    {
        _patientAnimController = animPatient;
        _hippyAmbulance = hippyAmbulance;
        _fractures = (disease as MonoBehaviour).GetComponent<Fractures>();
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
        StartCoroutine(SoundTutorialWithDelay());
    }

    private IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay= 2f)
    {
        Debug.Log("GipsTutorial");
    }

    private float GetGipsSize()
    {
        var size = 0f;
        if (PersonManager.instance.NamePerson == "Pig")
        {
            size = 0.6f;
        } else 
        if (PersonManager.instance.NamePerson == "Puma2")
        {
            size = 1f;
        }
        else
        {
            size = 0.45f;
        }
        return size;
    }

    /// <summary>
    /// Waits until no FX stream is playing, so the hint line does not talk over sound effects, then
    /// speaks it once.
    /// </summary>
    private IEnumerator SoundTutorialWithDelay()
    {
        var vocieStream = AudioController.GetGroup(StreamGroup.FX);
        yield return new WaitUntil(() => !vocieStream.IsAnyStreamPlaying());
        _hippyAmbulance.Speak("hp-16");
    }

    /// <summary>
    /// Hides the tool and stops its collider and dragging for one second, then shows it again at
    /// point, ready for the next fracture.
    /// </summary>
    private IEnumerator GipsReload()
    {
        
        yield return new WaitForSeconds(0.0f);
        GetComponent<SpriteRenderer>().enabled = false;
        _collider.enabled = false;
        GetComponent<MouseDrag>().enabled = false;
        yield return new WaitForSeconds(1.0f);
        GetComponent<SpriteRenderer>().enabled = true;
        _collider.enabled = true;
        GetComponent<MouseDrag>().enabled = true;
        transform.position = point.position;
    }

    private void OnDrag()
    {
        // A zero direction turns this into a point query: it returns a collider that contains the
        // tool's current position, if there is one.
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 100f);
        if (hit.collider != null && hit.transform.tag == "Gips")
        {
            AudioManagerAmbulance.isGips = true;
            _patientAnimController.FillPain();
            var target = hit.transform;
            target.GetComponent<SpriteRenderer>().enabled = true;
            _fractures.DeactivateShockWaveByName(target.name);
            // Disabling the spot's collider keeps the same spot from being hit and counted a
            // second time.
            hit.collider.enabled = false;
            StartCoroutine(GipsReload());
            var usedSizeTarget = _fractures.GetGipsSizeByName(target.name);
            target.DOScale(usedSizeTarget, 2f);
            countGips++;
            // Example: with 3 active fractures, the third cast brings countGips to 3 and ends the
            // treatment.
            if (countGips >= _fractures.ActiveFractures.Count)
            {
                transform.DOMoveX(15f, 1f, true);
                _threatmentState = ThreatmentState.Done;
                this.gameObject.SetActive(false);
            }
        }
    }
}

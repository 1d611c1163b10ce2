/*
 * Splinter instrument: while dragging, the pincers' tip must stay over a chip for a short hold,
 * which pulls that chip off to the right. The treatment is done once as many chips are pulled as
 * the Splinters component lists as active. InitInstrument finds that component on the disease's
 * object and hooks the drag handler; StartThreatment reveals the splinter group and enables the
 * collider.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Pincers : MonoBehaviour, IInstrument
{
    [SerializeField]
    Transform _splintersIC;

    public GameObject pointHit;
    RaycastHit2D hit;
    float holdTime = 0.1f;
    public Animator anim;
    /// <summary>
    /// Time the tip has stayed on a chip; reset on each pull and whenever the tip leaves a chip.
    /// </summary>
    float timerCount;
    public int countChips;
    Splinters _splinters;
    Collider2D _collider;
    MouseDrag _touchController;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    ThreatmentState _threatmentState;

    int _priority = 2;
    DiseaseType _diseaseType = DiseaseType.Splinters;
    bool isPincers = true;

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
        // Requires the disease to be a MonoBehaviour on an object that also carries Splinters.
        _splinters = (disease as MonoBehaviour).GetComponent<Splinters>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
        _touchController.OnTouchDrag += OnDrag;
    }

    public void StartThreatment()
    {
        _patientAnimController.FillAlleviation();
        PainPoint.disease = "convex";
        // Grows the splinter group to full scale over one second.
        _splintersIC.DOScale(1f, 1f);
        _collider.enabled = true;
        StartSpeechTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-17");
    }

    IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay = 2f)
    {
        Debug.Log("PincersTutorial");
    }

    void OnDrag()
    {
        hit = Physics2D.Raycast(pointHit.transform.position, Vector2.zero, 100);
        if (hit.collider != null)
        {
            if (hit.transform.tag == "Chip")
            {
                anim.SetBool("isPlay", true);
                _patientAnimController.FillPain();
                // Sets the quaternion's z to a value swinging between -0.1 and 0.1 over time,
                // making the held chip wobble.
                hit.transform.rotation = new Quaternion(0, 0, PingPong(Time.time * 1, -0.1f, .1f), 1);
                // Example: with deltaTime 0.04 the timer reads 0.04, 0.08, 0.12 after three calls
                // on a chip, and the fourth call pulls it.
                if (timerCount <= holdTime)
                {
                    timerCount += Time.deltaTime;
                }
                else
                {
                    hit.transform.DOMoveX(15, 2, true);
                    countChips += 1;
                    timerCount = 0;
                    _touchController.isBack = true;
                    isPincers = true;
                    if (isPincers)
                    {
                        AudioManagerAmbulance.isChip = true;
                        isPincers = false;
                    }
                    // Example: with three active splinters the third pull finishes the treatment
                    // and sends the pincers off to x 15.
                    if (countChips >= _splinters.ActiveSplinters.Count)
                    {
                        transform.DOMoveX(15, 1, true);
                        _threatmentState = ThreatmentState.Done;
                        gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                anim.SetBool("isPlay", false);
                timerCount = 0f;
            }
        }
        else
        {
            anim.SetBool("isPlay", false);
            timerCount = 0f;
        }
    }

    /// <summary>
    /// Shifts Mathf.PingPong's 0..(max-min) range down by min: for -0.1..0.1, t 0.05 gives -0.05
    /// and t 0.3 gives 0.0.
    /// </summary>
    float PingPong(float t, float min, float max)
    {
        return Mathf.PingPong(t, max - min) + min;
    }
}

/*
 * Runs a spray instrument that removes splinter marks by fading them while the player drags it.
 * InitInstrument caches the patient, speech and splinter references and the sibling components, so
 * it must run before StartThreatment and before Update does any work. StartThreatment turns on the
 * collider and marks the treatment in progress. Each frame Update probes the point under pointHit
 * for a collider tagged "Convex", snaps the spray beside it through the shared pos and isStay
 * fields, and fades its sprite. When the number of faded objects reaches the splinters'
 * ActiveSplinters count, the state becomes Done.
 */
using DG.Tweening;
using OBTAVEL;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Aerosol : MonoBehaviour,IInstrument
{
    public Image circleBar;
    public Transform pointHit;
    RaycastHit2D hit;
    int countConvex;
    public ParticleSystem particle;
    bool isPlayParticle;
    Vector2 pos;
    AudioSource sourceAudio;
    PeppaAmbulance _hippyAmbulance;
    AnimPatient _patientAnimController;
    Splinters _splinters;
    Collider2D _collider;
    MouseDrag _touchController;
    bool isFirstContact = true;
    bool isPlaySound = true;
    /// <summary>
    /// Alpha removed per second of contact. At 0.2, a fully opaque mark with alpha 1 needs five
    /// seconds of steady spraying to disappear.
    /// </summary>
    float speedAlpha = 0.2f;

    /// <summary>
    /// Ambulance sorts the needed instruments by this value in ascending order, so a lower number
    /// is treated earlier.
    /// </summary>
    int _priority=3;
    DiseaseType _diseaseType= DiseaseType.Splinters;
    ThreatmentState _threatmentState;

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
        enabled = true;
    }
    public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
    {
        _patientAnimController = animPatient;
        _hippyAmbulance = hippyAmbulance;
        // The disease must be a MonoBehaviour with a Splinters component on the same GameObject.
        // Otherwise the cast yields null and the GetComponent call throws.
        _splinters = (disease as MonoBehaviour).GetComponent<Splinters>();
        sourceAudio = GetComponent<AudioSource>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
    }

    public void StartThreatment()
    {
        _collider.enabled=true;
        StartSpeechTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }

    public void StartSpeechTutorial()
    {         
        _hippyAmbulance.Speak("hp-18");
    }
    IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }
    public void StartFingerTutorial(float delay = 2)
    {
        Debug.Log("AerosolTutorial");
    }
    private void Update()
    {
         if (_touchController.isStay)
        {
            // Holds the spray at a fixed offset from the last contacted mark. For example, a mark
            // at (2, 3) puts the spray at (3, 2.4, -5).
            gameObject.transform.position = new Vector3(pos.x - (-1.0f), pos.y - (0.6f), -5f);
        }
        // Keeps the progress ring one unit left of the spray, so while snapped it sits at the
        // mark's x and 0.6 below it.
        circleBar.transform.position = new Vector2(gameObject.transform.position.x - (1.0f), gameObject.transform.position.y );
        if (_touchController.isDrag)
        {
            // Collects every 2D collider at the nozzle point, not just the topmost one, so a
            // "Convex" mark is found even under other colliders.
            Collider2D[] hit = Physics2D.OverlapPointAll(pointHit.position);
           
            if (hit.Length > 0)
            {
                if (hit.Any(c => c.tag == "Convex"))
                {
                    Collider2D objHit = hit.First(c => c.tag == "Convex");
                    if (objHit.transform.tag == "Convex")
                    {
                       if(isPlaySound)
                        { 
                        sourceAudio.Play();
                            isPlaySound = false;
                        }
                       
                        pos = objHit.transform.position;
                        _touchController.isStay = true;
                        if(!isPlayParticle)
                        {
                            particle.Play();
                            isPlayParticle = true;
                        }
                        // isFirstContact is never reset, so FillPain runs only once for the whole
                        // treatment.
                        if(isFirstContact)
                        {
                            _patientAnimController.FillPain();
                            isFirstContact = false;
                        }
                        // Progress is read before this frame's fade, so the ring shows 1 minus the
                        // current alpha. An alpha of 0.6 gives a fill of 0.4.
                        circleBar.fillAmount = (1 - objHit.transform.GetComponent<SpriteRenderer>().color.a);
                        objHit.transform.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, Time.deltaTime*speedAlpha);
                        if (objHit.transform.GetComponent<SpriteRenderer>().color.a <= 0)
                        {
                            circleBar.fillAmount = 0;
                            // Each fully faded mark counts once, because it is deactivated and can
                            // no longer be hit.
                            countConvex+=1;   
                            objHit.transform.gameObject.SetActive(false);
                            _touchController.isStay = false;
                            // Releases the snap and sets isBack on the drag controller before the
                            // spray looks for the next mark.
                            _touchController.isBack = true;
                            circleBar.fillAmount = 0;
                            particle.Stop();
                            isPlayParticle = false;
                            if (countConvex>=_splinters.ActiveSplinters.Count)
                            {
                                transform.DOMoveX(15, 1);
                                // Setting Done is the signal that Ambulance's ThreatmentSequence
                                // waits for before it moves on to the next instrument.
                                _threatmentState = ThreatmentState.Done;
                                gameObject.SetActive(false);
                            }  
                        }
                    }
                    else
                    {                       
                      
                        sourceAudio.Stop();
                        isPlaySound = true;
                        circleBar.fillAmount = 0;
                        particle.Stop();
                        isPlayParticle = false;
                    }
                }
                else
                {
                    sourceAudio.Stop();                
                    isPlaySound = true; ;
                }
            }
            else
            {
                sourceAudio.Stop();
                isPlaySound = true; 
            }
        }
        else
        {
            // Letting go of the drag always stops the spray particles, even in the middle of a
            // mark.
            particle.Stop();
            isPlayParticle = false;
        }
    }
}

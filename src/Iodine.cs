/*
 * Drives an abrasion-treatment instrument that the player drags over wound spots, darkening each
 * spot until it counts as treated. InitInstrument must run first, because it caches the audio
 * source, collider and MouseDrag component that StartThreatment and Update use. StartThreatment
 * enables the collider and plays the tutorial speech. While the instrument is dragged, each frame
 * casts a ray from pointHit. Resting on a "Spot" raises that spot's sprite alpha and the progress
 * circle. A finished spot is disabled and counted, and once every active abrasion is counted the
 * instrument leaves and reports Done.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;

public class Iodine : MonoBehaviour, IInstrument
{
    [SerializeField] private Transform _abrasianIC; 
    private AudioSource sourceAudio;
    public Animator animIodline;
    public GameObject iodlineCup;
    public Image circleBar;
    public GameObject pointHit;
    private RaycastHit2D hit;
    public int countSpot;
    public bool iodine;
    private bool isTake = false;
    private Vector2 pos;
    private Abrasion _abrasions;
    private Collider2D _collider;
    private MouseDrag _touchController;
    public System.Action<string> OnSpeechAction;

    private ThreatmentState _threatmentState;
    private PeppaAmbulance _hippyAmbulance;
    private AnimPatient _patientAnimController;

    private float speedAlpha = 0.2f;
    private bool isFirstContact = true;
    private bool isPlaySound = true;

    
    private int _priority = 6;
    private DiseaseType _diseaseType = DiseaseType.Abrasion;

    public ThreatmentState GetThreatmentState() => _threatmentState;
    public DiseaseType GetDiseaseType() => _diseaseType;
    public int GetPriority() => _priority;
    public GameObject GetInstrumentObject() => gameObject;

    public void EnableInstrument() => enabled = true;

    public System.Action<string> GetOnSpeechAction()
    {
        return OnSpeechAction;
    }

    /// <summary>
    /// The disease must be a MonoBehaviour with an Abrasion component on the same object, since the
    /// `as` cast yields null otherwise and GetComponent then throws.
    /// </summary>
    public void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient)
    {
        _patientAnimController = animPatient;
        _hippyAmbulance = hippyAmbulance;
        _abrasions = (disease as MonoBehaviour).GetComponent<Abrasion>();
        sourceAudio = GetComponent<AudioSource>();
        sourceAudio = GetComponent<AudioSource>();
        _collider = GetComponent<Collider2D>();
        _touchController = GetComponent<MouseDrag>();
    }

    /// <summary>
    /// PainPoint.disease is a static string, so this sets it for every reader. _abrasianIC is
    /// tweened to full X scale over one second.
    /// </summary>
    public void StartThreatment()
    {
        _patientAnimController.FillAlleviation();
        PainPoint.disease = "abrasion";
        _abrasianIC.transform.DOScaleX(1f, 1f);
        _collider.enabled = true;
        StartSpeechTutorial();
        _threatmentState = ThreatmentState.InProgress;
    }

    public void StartSpeechTutorial()
    {
        _hippyAmbulance.Speak("hp-21");
    }

    /// <summary>
    /// Waits the given seconds, then invokes the callback only if it is not null.
    /// </summary>
    private System.Collections.IEnumerator Waiter(float secondToWait, TweenCallback onWaitingEnd)
    {
        yield return new WaitForSeconds(secondToWait);
        onWaitingEnd?.Invoke();
    }

    public void StartFingerTutorial(float delay = 2f)
    {
        Debug.Log("IodineTutorial");
    }

    void Update()
    {
        if (GameSettings.IsSoundsEnabled())
        {
            sourceAudio.mute = false;
        }
        else
        {
            sourceAudio.mute = true;
        }

        // isStay is set when a spot is hit, so the instrument stays pinned at (0.4, -0.1) from the
        // last touched spot instead of following the pointer.
        if (_touchController.isStay == true)
        {
           
            gameObject.transform.position = new Vector2(pos.x + 0.4f, pos.y - 0.1f);
        }

        circleBar.transform.position =
            new Vector2(transform.position.x - 1, transform.position.y);

        if (_touchController.isDrag == true)
        {
            // A zero direction makes the raycast a point test at pointHit's position.
            hit = Physics2D.Raycast(pointHit.transform.position, Vector2.zero, 100);
            if (hit.collider != null)
            {
                if (hit.transform.tag == "Spot")
                {
                    // isPlaySound lets the sound start once per contact. It is re-armed only when
                    // the ray hits a collider that is not a spot.
                    if (isPlaySound == true)
                    {
                        sourceAudio.Play();
                        isPlaySound = false;
                    }

                    animIodline.SetBool("isPlay", true);
                    pos = hit.transform.position;
                    _touchController.isStay = true;
                    // isFirstContact is never set back to true here, so the pain animation plays only
                    // on the first spot touched.
                    if (isFirstContact)
                    {
                        _patientAnimController.FillPain();
                        isFirstContact = false;
                    }

                    // The fill uses the alpha from before this frame's increase. For example,
                    // alpha 0.3 gives a fill of 0.51. Alpha grows by 0.2 per second of contact, so
                    // a spot starting at 0 needs about three seconds to reach 0.6.
                    circleBar.fillAmount = hit.transform.GetComponent<SpriteRenderer>().color.a * 1.7f;
                    hit.transform.GetComponent<SpriteRenderer>().color +=
                        new Color(0, 0, 0, Time.deltaTime * speedAlpha);
                    // At 0.6 alpha the spot's collider is disabled so it cannot be counted twice.
                    // Its second child is hidden, and MouseDrag is told to send the instrument
                    // back.
                    if (hit.transform.GetComponent<SpriteRenderer>().color.a >= 0.6f)
                    {
                        countSpot++;
                        hit.collider.enabled = false;
                        hit.transform.GetChild(1).gameObject.SetActive(false);
                        _touchController.isBack = true;
                        _touchController.isStay = false;
                        circleBar.fillAmount = 0f;
                        animIodline.SetBool("isPlay", false);
                        // Completion compares the running count with the current number of active
                        // abrasions.
                        if (countSpot >= _abrasions.ActiveAbrasions.Count)
                        {
                            transform.DOMoveX(15f, 1f, true);
                            iodine = true;
                            iodlineCup.SetActive(false);
                            _threatmentState = ThreatmentState.Done;
                            this.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Touching any other collider stops the sound mid-play.
                    sourceAudio.Stop();
                    isPlaySound = true;
                }
            }
        }
    }
}

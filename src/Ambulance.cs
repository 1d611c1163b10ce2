/*
 * Drives a single treatment scene from setup to return to the cabinet. Awake picks the camera size
 * and the background, activates the patient and builds the ordered list of instruments the patient
 * needs. The order of these calls matters: the patient must exist before the emotions controller
 * reads its animator and before the instruments are matched against its diseases. StartSound plays
 * the opening speech and then starts ThreatmentSequence. That coroutine runs one instrument at a
 * time until every needed instrument reports Done, then plays the closing speech, adds one to the
 * cured-patient counter and loads the cabinet scene.
 */
using OBTAVEL;
using OBTAVEL.ADS;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class Ambulance : MonoBehaviour
{
    /// <summary>
    /// Static field, so its value has to be set before this scene loads. A value matching neither
    /// case leaves both backgrounds inactive.
    /// </summary>
    public static PlaceOfThreatment ThreatmentPlace;
    string[] advice = { "hp-28", "hp-29", "hp-30", "hp-31", "hp-32", "hp-33", "hp-34", "hp-35", "hp-36", "hp-37" };
    [SerializeField]
    PeppaAmbulance _hippyAmbulance;
    [SerializeField]
    GameObject _ambulanceBg, _hospitalBg;
    [SerializeField]
    ParticleSystem _winParticle;
    [SerializeField]
    List<GameObject> _persons;
    [Header("Instruments")]
    [SerializeField]
    Scaner _scaner;
    [SerializeField]
    Gips _gips;
    [SerializeField]
    Pincers _pincers;
    [SerializeField]
    Aerosol _aerosol;
    [SerializeField]
    Stapler _stapler;
    [SerializeField]
    Plaster _plaster;
    [SerializeField]
    Iodine _iodine;
    [SerializeField]
    PlasterIodine _plasterIodine;
    [SerializeField]
    Thermometer _thermometer;
    [SerializeField]
    Pill _pill;
    [SerializeField]
    Ice _ice;
    List<IInstrument> _avaliableInstruments;
    List<IInstrument> _needInstruments;
    DiseaseManager _patient;
    AnimPatient _patientEmotionsController;
    int _threatmentStateIndex;

    private void Awake()
    {
        PauseManager.SetPause(false);
        InitCameraAspect();
        InitThreatmentPlace();
        InitPatient();
        InitPatientAmotionsController();
        AudioController.SetSoundsVolume(1f);
        AudioController.SetMusicVolume(0.3f);
        _hippyAmbulance.InitHippyAmbulance();
        StartCoroutine(StartSound());
        InitAvaliableInstruments();
        SetNeedInstruments();
    }
    // Установка необходимого окружения
    void InitThreatmentPlace()
    {
        switch (ThreatmentPlace)
        {
            case PlaceOfThreatment.AmbulanceCar:
                _ambulanceBg.SetActive(true);
                break;
            case PlaceOfThreatment.Hispital:
                _hospitalBg.SetActive(true);
                break;
        }
    }
    // Инициализация пациента
    void InitPatient()
    {
        // Selects the person whose GameObject name equals PersonManager's NamePerson. If none
        // matches, the first person in the list is used instead.
        for (int i = 0; i < _persons.Count; i++)
        {
            if (_persons[i].name == PersonManager.instance.NamePerson)
            {
                _persons[i].gameObject.SetActive(true);
                _patient = _persons[i].GetComponent<DiseaseManager>();
                _patient.InintPatientDisease(ThreatmentPlace);
                return;
            }
        }
        _persons[0].gameObject.SetActive(true);
        _patient = _persons[0].GetComponent<DiseaseManager>();
        _patient.InintPatientDisease(ThreatmentPlace);
    }

    void InitCameraAspect()
    {
        // Narrower screens get a larger orthographic size. For example, an aspect of 1.25 gives
        // 4.8, while 16:9 (about 1.78) gives 4.0.
        if (Camera.main.aspect <= 1.332661f)
        {
            Camera.main.orthographicSize = 4.8f;
        }
        else
        {
            Camera.main.orthographicSize = 4.0f;
        }
    }

    void InitPatientAmotionsController()
    {
        _patientEmotionsController = gameObject.GetComponent<AnimPatient>();
        _patientEmotionsController.InitAnimPatient(_patient.PatientAnimator);
    }
    // Инициализация инструментов
    void InitAvaliableInstruments()
    {
        _avaliableInstruments = new List<IInstrument>();
        _avaliableInstruments.Add(_scaner);
        _avaliableInstruments.Add(_gips);
        _avaliableInstruments.Add(_pincers);
        _avaliableInstruments.Add(_aerosol);
        _avaliableInstruments.Add(_stapler);
        _avaliableInstruments.Add(_plaster);
        _avaliableInstruments.Add(_iodine);
        _avaliableInstruments.Add(_plasterIodine);
        _avaliableInstruments.Add(_thermometer);
        _avaliableInstruments.Add(_pill);
        _avaliableInstruments.Add(_ice);
    }
    // Подготовка инструментов а также определение необходимых для пациента
    void SetNeedInstruments()
    {
        _needInstruments = new List<IInstrument>();
        List<IDisease> Diseases = _patient.ActiveDiseases;
        for (int i = 0; i < _avaliableInstruments.Count; i++)
        {
            IInstrument instrument = _avaliableInstruments[i];
            // An instrument is kept only if some active disease has the same DiseaseType. It is
            // then initialised with the first such disease.
            if (Diseases.Any(d => d.GetDiseaseType() == instrument.GetDiseaseType()))
            {
                IDisease curDisease = Diseases.First(d => d.GetDiseaseType() == instrument.GetDiseaseType());
                _needInstruments.Add(instrument);
                instrument.InitInstrument(curDisease, _hippyAmbulance, _patientEmotionsController);
            }
        }
        // OrderBy is a stable sort, so instruments with equal priority keep the order in which
        // they were added to the available list.
        _needInstruments = _needInstruments.OrderBy(instrument => instrument.GetPriority()).ToList();
    }

    private void Start()
    {
        AudioController.PlaySound("Kardiomonitor", OBTAVEL.StreamGroup.FX, 0.3f, true);
    }
    IEnumerator ThreatmentSequence()
    {
        int i = 0;
        // Needs at least one matched instrument; on an empty list this index throws.
        IInstrument current_act = _needInstruments[i];
        while (_needInstruments.Any(instrument => (instrument.GetThreatmentState() != ThreatmentState.Done)))
        {

            // Only an instrument still in the Start state is enabled and started. In any other
            // state the loop just waits for it to finish.
            if (current_act.GetThreatmentState() == ThreatmentState.Start)
            {

                current_act.EnableInstrument();
                current_act.StartThreatment();
            }
            yield return new WaitUntil(() => current_act.GetThreatmentState() == ThreatmentState.Done);
            i++;
            // After the last instrument, i passes the end of the list and current_act stays on the
            // finished one. With two instruments, i reaches 2, and the while condition then ends
            // the loop because both are Done.
            if (i <= _needInstruments.Count - 1)
            {
                current_act = _needInstruments[i];
            }

            yield return null;
        }
        _patient.PatientAnimator.SetBool("isJoin", true);
        _hippyAmbulance.Speak("hp-25");
        StartCoroutine(BackToCabinetRang());
    }
    IEnumerator StartSound()
    {
        yield return new WaitForSeconds(1f);
        _hippyAmbulance.Speak("hp-13");
        float waitDuration = LocalizationManager.GetSound("hp-13").length;
        yield return new WaitForSeconds(waitDuration);
        StartCoroutine(ThreatmentSequence());
    }
    IEnumerator BackToCabinetRang()
    {
         
        // Waits for the full length of the closing speech clip before playing the win particles.
        float waitDuration = LocalizationManager.GetSound("hp-25").length;
        yield return new WaitForSeconds(waitDuration);
        _winParticle.Play();
        yield return new WaitForSeconds(1.5f);
        // Adds one to the persisted count of cured patients before the scene switches.
        int currentCariedPatients = BufferManager.GetVar<int>(BufferManager.Vars.CariedPatientsCount);
        BufferManager.SetVar<int>(BufferManager.Vars.CariedPatientsCount, currentCariedPatients + 1);
         
     
       
        SceneLoader.SwitchToScene(Scenes.Cabinet);
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sits on each patient: the patient's disease components become its active diseases.
/// </summary>
public class DiseaseManager : MonoBehaviour
{
    public List<IDisease> ActiveDiseases { get; private set; }
    public Animator PatientAnimator { get; private set; }

    /// <summary>
    /// Called by Ambulance once the patient is shown; every disease picks what is to be treated.
    /// </summary>
    public void InintPatientDisease(PlaceOfThreatment place)
    {
        PatientAnimator = GetComponent<Animator>();
        ActiveDiseases = GetComponents<IDisease>().ToList();
        foreach (var disease in ActiveDiseases)
        {
            disease.InitDisease();
        }
    }
}

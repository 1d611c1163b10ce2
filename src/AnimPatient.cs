using UnityEngine;

/// <summary>
/// Patient's emotions during treatment: pain while an instrument hurts, relief when a new one
/// starts or the treatment soothes.
/// </summary>
public class AnimPatient : MonoBehaviour
{
    private Animator _patientAnimator;

    public void InitAnimPatient(Animator patientAnimator)
    {
        _patientAnimator = patientAnimator;
    }

    public void FillPain()
    {
        _patientAnimator.SetBool("isAlleviation", false);
        _patientAnimator.SetBool("isPain", true);
    }

    public void FillAlleviation()
    {
        _patientAnimator.SetBool("isPain", false);
        _patientAnimator.SetBool("isAlleviation", true);
    }
}

/*
 * Pulses the head sprite's alpha between 0.2 and 0.6 every frame.
 */
using UnityEngine;

public class Temperature : MonoBehaviour, IDisease
{
    private DiseaseType _diseaseType = DiseaseType.Temperature;
    [SerializeField] private SpriteRenderer head;

    public DiseaseType GetDiseaseType() => _diseaseType;

    public void InitDisease()
    {
     
    }

    private void Update()
    {
        head.color = new Color(1, 1, 1, PingPong(Time.time * 1f, 0.2f, 0.6f));
    }

    float PingPong(float t, float min, float max)
    {
        // The result bounces over a span of 0.4. At t=0.5 it gives 0.3+0.2=0.5.
        return Mathf.PingPong(t, max - min) + min;
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how many bonus stars the car has picked up.
/// </summary>
public class CounterStar : MonoBehaviour
{
    public static int counterStar;

    private Text _text;

    private void Awake()
    {
        _text = GetComponent<Text>();
    }

    private void Update()
    {
        _text.text = counterStar.ToString();
    }
}

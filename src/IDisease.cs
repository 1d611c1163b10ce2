/// <summary>
/// A disease component on a patient; InitDisease picks and shows what is to be treated.
/// </summary>
public interface IDisease
{
    DiseaseType GetDiseaseType();
    void InitDisease();
}

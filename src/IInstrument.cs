/// <summary>
/// A treatment instrument as Ambulance drives it: matched to a disease by type, started in
/// priority order and watched until its state is Done.
/// </summary>
public interface IInstrument
{
    DiseaseType GetDiseaseType();
    int GetPriority();
    ThreatmentState GetThreatmentState();
    void InitInstrument(IDisease disease, PeppaAmbulance hippyAmbulance, AnimPatient animPatient);
    void EnableInstrument();
    void StartThreatment();
}

/*
 * A single shared agent holds the current patient's name and whether reception is active.
 * NamePerson stays null until SetPersonName or the setter assigns it.
 */
using UnityEngine;

public class PersonManager : OBTAVEL.AgentObject<PersonManager>
{
    private string namePerson;
    private bool isReceptionActive;

    private string[] persons = new string[] { "Dog", "Cat", "Puma", "Puma2", "Pig", "Racoon" };

    public static PersonManager instance

    {
        get
        {
            CheckAgent();
            return agent;
        }
    }

    public bool IsReceptionActive
    {
        get { return isReceptionActive; }
        set { isReceptionActive = value; }
    }

    public string NamePerson
    {
        get { return namePerson; }
        set { namePerson = value; }
    }

    public void SetPersonName()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to 5 and
        // each of the six names can be chosen.
        namePerson = persons[Random.Range(0, persons.Length)];
    }
}

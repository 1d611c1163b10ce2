/*
 * Watches two buttons for the sequence Up, Down, Up, Down, and loads the Lift scene on the final
 * Down. counter holds how many steps have matched so far. Any out-of-order press resets it to 0
 * without counting as a new start.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cheat : MonoBehaviour
{
    int counter;
    public void BtnUp()
    {
        if(counter == 0)
        {
            counter += 1;
        }
        else if(counter == 2)
        {
            counter += 1;
        }
        else
        {
            counter = 0;
        }
    }

    public void BtnDown()
    {
        if (counter == 1)
        {
            counter += 1;
        }
        else if (counter == 3)
        {
            // counter is not reset here, because loading the scene replaces this object.
            SceneManager.LoadScene("Lift");
        }
        else
        {
            counter = 0;
        }
    }
}

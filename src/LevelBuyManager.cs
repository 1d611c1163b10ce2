/*
 * Persistent singleton that records whether levels have been bought. Its instance getter calls
 * CheckAgent before returning the shared agent.
 */
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
public class LevelBuyManager : AgentObject<LevelBuyManager>
{
    
    public static LevelBuyManager instance
    {
        get
        {
            CheckAgent();
            return agent;
        }
    }


    public bool buyLevel;

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // The stored "AdmobDisabled" flag decides the flag: 1 sets buyLevel true, while 0 or a
        // missing key leaves it false. Any other stored value leaves the field at its default.
        if (PlayerPrefs.HasKey("AdmobDisabled"))
        {
            if (PlayerPrefs.GetInt("AdmobDisabled") == 0)
            {
                buyLevel = false;
            }
            else if (PlayerPrefs.GetInt("AdmobDisabled") == 1)
            {
                buyLevel = true;
            }
        }
        else
        {
            buyLevel = false;
        }
    }
}

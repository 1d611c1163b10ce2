/*
 * Sets the music volume to 0.5 and plays one sound when the menu starts. CreateLink and
 * DestroyLink add and remove this menu in ExternalLinksManager. IsStatic is always false, and Show
 * does nothing.
 */
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class MainMenu : MonoBehaviour, IExternalLink, IExternalLinkView, IExternalLinkBuilder
{
    public RectTransform btnPause, btnPlay, panelLanguage, panelSettings, panelADS; // Панели - менюшки


    private bool isSettings;
    private float anim_speed = 0.25f;

    // Use this for initialization
    private void Start()
    {
        AudioController.SetMusicVolume(0.5f);
        AudioController.PlaySound("hp-1");
    }

    public bool IsStatic
    {
        get { return false; }
    }

    public void Show(bool param)
    {
    }

    public void CreateLink()
    {
        ExternalLinksManager.AddLink(this);
    }

    public void DestroyLink()
    {
        ExternalLinksManager.DeleteLink(this);
    }
}

/*
 * Moves the player's car right each frame by the static speed and turns taps into lane changes. It
 * tracks progress as curDistance, the fraction of distance covered, and sets RoadCreator.isWin
 * once x passes distance. Collisions are sorted by tag into speed, health and timer effects, and
 * coroutines undo them after fixed delays. When wheelHealth reaches 0, the car crashes and waits
 * until Pump.countTaps reaches 4, then returns to the road. State is shared through statics with
 * ButtonController, Pump, RoadCreator, Timer and CounterStar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// Each Start overwrites this, so it refers to the most recently started car.
    /// </summary>
    public static CarController instance;
    public Transform pointCenter;

    public static bool isUpMove;
    public static bool isDownMove;

    public ParticleSystem explosion;
    public ParticleSystem paddle;
    public Animator animCar;
    public float distance = 200f;
    public static float curDistance;
    

    public static float wheelHealth;
    public static bool isCrash;
    public bool isLosing;
    public RectTransform bonusTime;
    public Image panelBurn;
    /// <summary>
    /// Base speed. Obstacle effects scale it, and the coroutines below restore it.
    /// </summary>
    float defaultSpeed = 0.065f;
    
    public static float speed = 0.1f;
    /// <summary>
    /// Target lane height: 0, 0.8 or 1.6 world units, with 0.8 as the middle lane.
    /// </summary>
    public static float posY = 0.8f;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        AudioController.SetSoundsVolume(1f);
        curDistance = 0;
        isCrash = false;
        speed = defaultSpeed;
        posY = 0.8f;
        isUpMove = false;
        isDownMove = false;
        // With health 1, a single pothole hit brings it to 0 and triggers the crash.
        wheelHealth = 1f;

        AudioController.PlaySound("ALARM2", StreamGroup.FX,0.1f,true);
        AudioController.PlaySound("Fon Chasy", StreamGroup.FX,1,true);
        AudioController.PlaySound("Shum goroda", StreamGroup.FX, 1, true);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            // A tap on a HUD button, while paused or while the buttons are locked is no lane change.
            if (Pump.isActive == false && ButtonController.isButtonActive && !ButtonController.isButtonEnter && !PauseManager.IsPaused())
            {
                // The tap's world Y is compared with pointCenter: above means up, below means
                // down, and exactly level does nothing. The sound plays even when the lane limit
                // blocks the move.
                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y > pointCenter.transform.position.y)
                {
                    AudioController.PlaySound("upDownCar", StreamGroup.FX,1,false);
                    if (posY <= 0.8f)
                    {
                        isUpMove = true;
                        posY += 0.8f;
                    } 
                }
                else if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y < pointCenter.transform.position.y)
                {
                    AudioController.PlaySound("upDownCar", StreamGroup.FX,1,false);
                    if (posY >= 0)
                    {
                        isDownMove = true;
                        posY -= 0.8f;
                    } 
                }
            }
        }

        // The step is per frame and not scaled by deltaTime. For example, 0.065 at 60 fps is 3.9
        // units per second.
        transform.Translate(Vector2.right * speed);
        
        if(transform.position.x <= distance)
        {
            // For example, with distance 200 and x = 50, curDistance = 1 - 150 / 200 = 0.25. It
            // reaches 1 at x = 200.
            curDistance = 1 - Vector2.Distance(new Vector2(transform.position.x, 0), new Vector2(distance, 0)) / distance;
            // The flags are cleared once the tween starts, so the move is not restarted every
            // frame.
            if(isUpMove || isDownMove)
            {
                transform.DOMoveY(posY,0.2f).SetEase(Ease.OutExpo);
                isUpMove = false;
                isDownMove = false;
            }

            // While health stays at 0 or below, this block runs every frame until the Pump repair
            // below restores it.
            if (wheelHealth <= 0)
            {
                RoadCreator.isPump = true;
                ButtonController.isButtonActive = false;
                AudioController.StopSound("ALARM2");
                AudioController.StopSound("Fon Chasy");
                speed = 0f;
                animCar.SetBool("isCrash", true);
                animCar.SetBool("isDebug", false);
                isCrash = true;
                transform.DOMove(new Vector2(transform.position.x, 2.5f), 2f);

            }

            // Pump.countTaps is read from Pump. Two taps switch the animation to the second crash
            // stage.
            if (Pump.countTaps == 2)
            {
                animCar.SetBool("isCrash2", true);
                animCar.SetBool("isDebug", false);
            }
            // Four taps finish the repair. Health returns to 1, speed and camera size are
            // restored, lane input comes back after 2 s, and the car returns to the middle lane.
            // countTaps is reset so this block is not entered again.
            if (Pump.countTaps == 4)
            {
                RoadCreator.isPump = false;
                speed = defaultSpeed;
                animCar.SetBool("isDebug", true);
                animCar.SetBool("isCrash", false);
                animCar.SetBool("isCrash2", false);
                isCrash = false;
                wheelHealth = 1;
                Camera.main.orthographicSize = 4;
                StartCoroutine(ButtonActive());
                transform.DOMove(new Vector2(transform.position.x, 0.8f), 2f);
                posY = 0.8f;
                AudioController.PlaySound("ALARM2", StreamGroup.FX, 0.1f, true);
                AudioController.PlaySound("Fon Chasy", StreamGroup.FX, 0.1f, true);
                Pump.countTaps = 0;
            }


            // isLosing makes sure the Losing coroutine starts only once.
            if (Timer.timer <= 0)
            {
                if (isLosing == false)
                {
                    StartCoroutine(Losing());
                    isLosing = true;
                }
            }
        }
        else
        {
            // Past the finish, the win flag is set every frame, and nothing here stops the car.
            RoadCreator.isWin = true;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.transform.tag == "Obstacle")
        {
            AudioController.PlaySound("Vzryv1", StreamGroup.FX, 1, false);
            panelBurn.color = new Color(1f, 0, 0, 0.5f);
            transform.DOMoveX(transform.position.x - 1f, 0.2f);
            explosion.transform.position = coll.transform.position;
            explosion.Play();
            animCar.SetBool("isAccident", true);
            coll.gameObject.SetActive(false);
            StartCoroutine(Burn());
            // The car runs at half speed, 0.0325, until Burn restores it 0.9 s later.
            speed = defaultSpeed * 0.5f;
            
        }
        if (coll.transform.tag == "Arrow")
        {
            AudioController.PlaySound("Uskorenije na strelke", StreamGroup.FX, 1, false);
            panelBurn.color = new Color(1f, 1f, 0f, 0.5f);
            coll.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            StartCoroutine(Speed());
            // The car runs at 1.4 times base speed, 0.091, until Speed restores it 2 s later.
            speed = defaultSpeed * 1.4f;
        }
        if (coll.transform.tag == "Paddle")
        {
            AudioController.PlaySound("Luzha", StreamGroup.FX, 1, false);
            AudioController.PlaySound("Tormoza", StreamGroup.FX, 1, false);
            paddle.transform.position = coll.transform.position;
            paddle.Play();
            panelBurn.color = new Color(0, 1f, 1f, 0.5f);
            // The collider is disabled instead of deactivating the object, so the puddle stays
            // visible but cannot be hit again.
            coll.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            StartCoroutine(Speed());
            speed = defaultSpeed * 0.5f;
        }
        if (coll.transform.tag == "Holdback")
        {
            AudioController.PlaySound("Popadanije v Jamu", StreamGroup.FX, 1, false);
            AudioController.PlaySound("Spustilo koleso", StreamGroup.FX, 1, false);
            coll.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            animCar.SetBool("isHoldback", true);
            StartCoroutine(Holdback());
            // From the starting health of 1, this hit brings it to 0, and the next Update starts
            // the crash.
            wheelHealth -= 1;
        }
        if (coll.transform.tag == "Bonus")
        {
            AudioController.PlaySound("Bonusnije vremia", StreamGroup.FX, 1, false);
            panelBurn.color = new Color(0, 1f, 0f, 0.5f);
            // Adds 5 s, then sets both Timer.i and Timer.rate to the reciprocal of the new total.
            // For example, 10 s left becomes 15 s, giving about 0.0667.
            Timer.timer += 5f;
            Timer.i = 1f / Timer.timer;
            Timer.rate = 1f / Timer.timer;
            bonusTime.DOScale(1, 0.5f);
            bonusTime.transform.position = coll.transform.position;
            StartCoroutine(BonusTime());
            CounterStar.counterStar += 1;
            coll.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Public braking action: half speed for 2 s, restored by Speed.
    /// </summary>
    public void Break()
    {
        AudioController.PlaySound("Tormoza", StreamGroup.FX, 1, false);
        StartCoroutine(Speed());
        speed = defaultSpeed * 0.5f;
    }

    IEnumerator Holdback()
    {
        yield return new WaitForSeconds(0.5f);
        animCar.SetBool("isHoldback", false);
    }

    IEnumerator BackToRoad()
    {
        yield return new WaitForSeconds(0.5f);
        speed = 0.051f;
        animCar.SetBool("isDebug", true);
        animCar.SetBool("isCrash", false);
        animCar.SetBool("isCrash2", false);
        isCrash = false;
        wheelHealth = 4;
        Camera.main.orthographicSize = 4;
        yield return new WaitForSeconds(2f);
        transform.DOMove(new Vector2(transform.position.x, 1.6f), 2f);
    }

    IEnumerator ButtonActive()
    {
        yield return new WaitForSeconds(2f);
        ButtonController.isButtonActive = true;
    }

    /// <summary>
    /// Works in two stages: it clears the tint after 0.5 s, then restores base speed 1.5 s later.
    /// </summary>
    IEnumerator Speed()
    {
        yield return new WaitForSeconds(0.5f);
        panelBurn.color = new Color(1f, 1f, 0f, 0);
        yield return new WaitForSeconds(1.5f);
        speed = defaultSpeed;
    }

    IEnumerator Burn()
    {
        yield return new WaitForSeconds(0.9f);
        animCar.SetBool("isAccident", false);
        panelBurn.color = new Color(1f, 0, 0f, 0);
        speed = defaultSpeed;
    }

    /// <summary>
    /// Stops the car, freezes its animator, plays hp-11, and waits for that clip's length from
    /// LocalizationManager before switching to the Cabinet scene.
    /// </summary>
    IEnumerator Losing()
    {
        speed = 0f;
        animCar.enabled = false;
        AudioController.PlaySound("hp-11", StreamGroup.FX, 1, false);
        var waitDuration = LocalizationManager.GetSound("hp-11").length;
        yield return new WaitForSeconds(waitDuration);
        SceneLoader.SwitchToScene(Scenes.Cabinet);
    }

    /// <summary>
    /// Removes the bonus tint and hides the +time popup 0.5 s after pickup. The zero-length DOScale
    /// makes the hide instant.
    /// </summary>
    IEnumerator BonusTime()
    {
        yield return new WaitForSeconds(0.5f);
        panelBurn.color = new Color(0f, 1f, 0f, 0);
        bonusTime.DOScale(0, 0f);

    }
    

}

// The Accident scene: the ambulance drive (the road game). Builds what its scripts read: the car,
// the recycled road with its items and pickups, the HUD with its buttons, the pump, the camera.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example.Scenes
{
    public static class AccidentScene
    {
        public const string Name = "Accident";

        static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static void Sprite(GameObject go, float w, float h) => go.AddComponent<SpriteRenderer>().sprite = Host.BlankSprite(w, h);

        /// <summary>A road item prefab: its tag and a polygon collider one lane high.</summary>
        static GameObject Item(string name, string tag, Transform prefabs)
        {
            var go = Make(name, prefabs, 0, 0, tag);
            Sprite(go, 1, 0.6f);
            go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.2f), new Vector2(0.5f, -0.2f), new Vector2(0.5f, 0.2f), new Vector2(-0.5f, 0.2f) };
            return go;
        }

        /// <summary>A "Bonus" pickup prefab with its circle collider (offset: where its sprite sits).</summary>
        static GameObject Pickup(string name, Transform prefabs, float offsetY)
        {
            var go = Make(name, prefabs, 0, 0, "Bonus");
            Sprite(go, 0.6f, 0.6f);
            var c = go.AddComponent<CircleCollider2D>();
            c.radius = 0.3f;
            c.offset = new Vector2(0, offsetY);
            return go;
        }

        static RectTransform Ui(string name, Transform parent, float x, float y, float w = 100, float h = 100)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return rt;
        }

        /// <summary>A HUD rect anchored at a screen corner or edge (anchor and pivot alike).</summary>
        static RectTransform Anchored(string name, Transform parent, Vector2 anchor, float x, float y, float w, float h)
        {
            var rt = Ui(name, parent, x, y, w, h);
            rt.anchorMin = rt.anchorMax = rt.pivot = anchor;
            return rt;
        }

        static RectTransform Btn(string name, Transform parent, float x, float y, UnityAction onClick)
        {
            var rt = Ui(name, parent, x, y, 120, 120);
            rt.gameObject.AddComponent<Image>();
            rt.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
            return rt;
        }

        public static void Build()
        {
            // Prefabs (assets the scripts instantiate): kept under an inactive holder.
            var prefabs = Make("Prefabs", null, 0, 0).transform;
            prefabs.gameObject.SetActive(false);
            var obstacle = Item("Obstacle", "Obstacle", prefabs);
            obstacle.AddComponent<Road.Obstacle>();
            var items = new[] { obstacle, Item("Arrow", "Arrow", prefabs), Item("Paddle", "Paddle", prefabs), Item("Holdback", "Holdback", prefabs) };

            var segment = Make("RoadSegment", prefabs, 0, 0);
            Sprite(segment, 14.22f, 4f);
            var itemsCreator = segment.AddComponent<ItemsCreator>();
            itemsCreator.items = items;
            itemsCreator.listItems = new List<GameObject>();
            var stars = segment.AddComponent<StarCreater>();
            stars.star = Pickup("Star", prefabs, 0.4f);
            stars.listStar = new List<GameObject>();
            var clocks = segment.AddComponent<BonusTime>();
            clocks.timer = Pickup("Clock", prefabs, 0f);
            clocks.listTimer = new List<GameObject>();

            // The car: its transform is its roof, on the lane height posY (0.8 at the start); the
            // wheels (collider, pointCenter) are 2.2 below it, on the road's lanes (-0.6 … -3).
            var car = Make("Car", null, 0, 0.8f, "Car");
            Sprite(car, 2.6f, 2.6f);
            var controller = car.AddComponent<CarController>();
            car.AddComponent<Rigidbody2D>().gravityScale = 0;
            var body = car.AddComponent<BoxCollider2D>();
            body.offset = new Vector2(0, -2.2f);
            body.size = new Vector2(2.4f, 0.4f);
            controller.pointCenter = Make("PointCenter", car.transform, 0, -2.2f).transform;
            controller.animCar = car.AddComponent<Animator>();
            var anim = new AnimatorController().AddState("Drive", 1, true).AddState("Accident", 0.9f).AddState("Holdback", 0.5f)
                .AddState("Crash", 1, true).AddState("Crash2", 1, true);
            foreach (string p in new[] { "isAccident", "isHoldback", "isCrash", "isCrash2", "isDebug" }) anim.AddBool(p);
            anim.AddTransition("Drive", "Accident", "isAccident").AddTransition("Accident", "Drive", "isAccident", false)
                .AddTransition("Drive", "Holdback", "isHoldback").AddTransition("Holdback", "Drive", "isHoldback", false)
                .AddTransition("Drive", "Crash", "isCrash").AddTransition("Holdback", "Crash", "isCrash")
                .AddTransition("Crash", "Crash2", "isCrash2").AddTransition("Crash", "Drive", "isCrash", false)
                .AddTransition("Crash2", "Drive", "isCrash", false);
            controller.animCar.runtimeAnimatorController = anim;

            // The pump lies behind the car; tapped while the tyre is flat. A trigger, so it never
            // hits the road items the way the car's body does.
            var pump = Make("Pump", car.transform, -2.4f, -1.8f);
            Sprite(pump, 0.8f, 1f);
            var pumpCollider = pump.AddComponent<BoxCollider2D>();
            pumpCollider.size = new Vector2(0.8f, 1f);
            pumpCollider.isTrigger = true;
            pump.AddComponent<Pump>();

            // The camera rides with the car, over the road; the road segments are recycled once
            // behind pointDestroy (a screen and a segment behind).
            var cam = Make("Main Camera", car.transform, 0, -2.4f, "MainCamera");
            cam.transform.localPosition = new Vector3(0, -2.4f, -10);
            cam.AddComponent<Camera>().orthographic = true;
            cam.AddComponent<CameraAspect>();
            cam.AddComponent<FPSDisplay>();
            var pointDestroy = Make("PointDestroy", car.transform, -15f, 0);

            controller.explosion = Make("Explosion", null, 0, 0).AddComponent<ParticleSystem>();
            controller.paddle = Make("Splash", null, 0, 0).AddComponent<ParticleSystem>();
            var road = Make("Road", null, 0, 0).AddComponent<RoadCreator>();
            road.amountRoad = 3;
            road.road = segment;
            road.pointDestroy = pointDestroy;

            // "+5 s" sign that pops up where a bonus was taken (a world-space rect).
            controller.bonusTime = Ui("BonusTimeSign", null, 0, 0);
            controller.bonusTime.gameObject.AddComponent<Text>().text = "+5";
            controller.bonusTime.localScale = Vector3.zero;

            // The HUD.
            var canvas = new GameObject("Canvas");
            var hud = canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            var buttons = canvas.AddComponent<ButtonController>();
            var burn = Ui("PanelBurn", hud, 0, 0, 1920, 1080).gameObject.AddComponent<Image>();
            burn.color = new Color(1, 0, 0, 0);
            controller.panelBurn = burn;

            var panelTimer = Anchored("PanelTimer", hud, new Vector2(0, 1), 50, -50, 200, 200);
            var timer = panelTimer.gameObject.AddComponent<Timer>();
            timer.fillinTimer = Ui("Dial", panelTimer, 0, 0, 200, 200).gameObject.AddComponent<Image>();
            timer.arrow = Ui("DialArrow", panelTimer, 0, 0, 20, 90);
            var panelLength = Anchored("PanelLength", hud, new Vector2(0.5f, 1), 0, -30, 800, 60);
            timer.fillingPanel = Ui("DistanceBar", panelLength, 0, 0, 780, 40).gameObject.AddComponent<Image>();
            var counter = Anchored("CounterStar", hud, new Vector2(0, 1), 260, -50, 120, 80);
            counter.gameObject.AddComponent<Text>();
            counter.gameObject.AddComponent<CounterStar>();

            var btnPause = Btn("BtnPause", hud, -60, -60, buttons.BtnPause);
            btnPause.anchorMin = btnPause.anchorMax = btnPause.pivot = new Vector2(1, 1);
            var pause = canvas.AddComponent<Pause>();
            var btnBreak = Btn("BtnBreak", hud, -60, 0, pause.BtnBreak);
            btnBreak.anchorMin = btnBreak.anchorMax = new Vector2(1, 0.5f);   // centred: at x 60 it is just off the screen
            btnPause.GetComponent<Button>().onClick.AddListener(pause.BtnPause);
            var btnUp = Btn("BtnUp", hud, 100, 200, buttons.BtnUpMove);
            btnUp.anchorMin = btnUp.anchorMax = new Vector2(0, 0);
            var btnDown = Btn("BtnDown", hud, 100, 60, buttons.BtnDownMove);
            btnDown.anchorMin = btnDown.anchorMax = new Vector2(0, 0);

            var panelPause = Ui("PanelPause", hud, 0, 600, 700, 400);
            Btn("BtnResume", panelPause, -200, 0, buttons.BtnResume).GetComponent<Button>().onClick.AddListener(pause.BtnResume);
            Btn("BtnRestart", panelPause, 0, 0, buttons.BtnRestart);
            Btn("BtnMainMenu", panelPause, 200, 0, buttons.BtnMainMenu);
            var panelWin = Ui("PanelWin", hud, 0, -1080, 900, 600);
            Btn("BtnNextLevel", panelWin, 0, -150, buttons.BtnNextLevel);

            buttons.btnPause = btnPause;
            buttons.panelTimer = panelTimer;
            buttons.panelLangth = panelLength;
            buttons.panelPause = panelPause;
            buttons.panelWin = panelWin;
            pause.panelPause = panelPause;
            pause.btnPause = btnPause;
            pause.btnBreak = btnBreak;

            // Debug only: sets the time scale every frame (it would undo a pause); it keeps itself
            // across loads, so one is enough.
            if (Launcher.Debug && UnityEngine.Object.FindObjectOfType<ManagerSpeedGame>() == null)
                new GameObject("ManagerSpeedGame").AddComponent<ManagerSpeedGame>().speedValue = 1f;
        }
    }
}

/*
 * Wraps the vehicle's BikeControl with player input, health and damage handling. Accelerate and
 * Steer ramp throttle and steering by the input rate times frame time and clamp them to -1..1, and
 * the Reset methods zero them. A collision costs damageHitCost health, and further collision
 * damage is then blocked until Update has counted down damageInterval. Reaching zero health
 * triggers a TooMuchDamage game over. Damage also opens a vibration window, when vibration is
 * enabled, that Update keeps active for vibrateDuration seconds.
 */
using UnityEngine;
using WelbeVel;

public class CarPlayer : MonoBehaviour
{
    [HideInInspector]
    public GameObject trailer;
    private BikeCamera bikeCamera;
    public float damageMinVelocity;
    public float maxHealth = 20;
    public float damageHitCost = 0.3f;
    public float maxHitDamage = 2f;
    public float vibrateDuration = 0.5f;
    public float damageInterval = 0.5f;
    public bool doVibrate { get; set; }
    public bool disableDamage;
    private float vibrateTime;
    public System.Action<float> GotDamage;
    public System.Action<float> healthChanged;
    private float _health;
    /// <summary>
    /// The setter raises healthChanged with the new value; Awake writes _health directly, so no
    /// event fires at startup.
    /// </summary>
    public float health
    {
        get { return _health; }
        set
        {
            _health = value;
            if (healthChanged != null)
                healthChanged(value);
        }
    }
    private float damageTimer;
    private bool gotDamage;
    public BikeControl bikeControl { get; private set; }
    public Rigidbody carRigidbody { get; private set; }
    public AudioClip gameOverHitSound;
    // Use this for initialization
    protected virtual void Awake()
    {
        bikeControl = GetComponent<BikeControl>();
        bikeCamera = Camera.main.GetComponent<BikeCamera>();
        carRigidbody = GetComponent<Rigidbody>();
        _health = maxHealth;
        damageTimer = damageInterval;
        ResetCar();
    }

    protected virtual void Start()
    {

    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Contacts with FloorTriger-tagged objects never cause damage.
        if (collision.gameObject.tag == "FloorTriger") return;
        // gotDamage acts as a cooldown flag: at most one hit per damageInterval, cleared in
        // Update.
        if (!gotDamage && !disableDamage)
        {
            gotDamage = true;
            SetDamage(damageHitCost);
        }
    }    

    public virtual void Accelerate(float acceleration)
    {
        bikeControl.accelFwd += acceleration * Time.deltaTime;
        // Both branches keep the value within -1..1: 1.2 becomes 1 and -1.5 becomes -1.
        if (bikeControl.accelFwd >= 0f) bikeControl.accelFwd = Mathf.Clamp(bikeControl.accelFwd, 0f, 1f);
        else bikeControl.accelFwd = Mathf.Clamp(bikeControl.accelFwd, -1f, 0f);
    }

    public virtual void ResetThrottle()
    {
        bikeControl.accelFwd = 0f;
    }

    public virtual void Brake(bool brake)
    {
        bikeControl.brake = brake;
    }

    public virtual void ResetBrake()
    {
        bikeControl.brake = false;
    }

    public virtual void Steer(float acceleration)
    {
        // With acceleration 2 and a 0.5 s frame, steer moves by 1 and is held to -1..1;
        // steerAmount then copies it.
        bikeControl.steer = Mathf.Clamp(bikeControl.steer + acceleration * Time.deltaTime, -1f, 1f);
        if (bikeControl.steer >= 0f) bikeControl.steerAmount = Mathf.Clamp(bikeControl.steer, 0f, 1f);
        else bikeControl.steerAmount = Mathf.Clamp(bikeControl.steer, -1f, 0f);
    }

    public virtual void ResetSteer()
    {
        bikeControl.steer = 0f;
        bikeControl.steerAmount = 0f;
    }

    public virtual void ResetCar()
    {
        // Starting past vibrateDuration keeps Update from vibrating until new damage resets the
        // timer.
        vibrateTime = vibrateDuration + 1f;
        this.ResetSteer();
        this.ResetThrottle();
        this.ResetBrake();
    }

    public virtual void SetDamage(float value)
    {
        doVibrate = GameData.instance.vibration;
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.TakeDamage, 1, false);

        // Health is clamped to 0..maxHealth; with 0.3 left and a 0.5 hit it becomes exactly 0, so
        // the check below matches.
        health = Mathf.Clamp(health - value, 0, maxHealth);
        if (health == 0f)
        {
            GameManager.instance.GameOver(GameManager.GameOverType.TooMuchDamage);
            AudioManager.instance.PlayOneShot(gameOverHitSound, 1f, AudioManager.AudioType.FX);
        }

        if (GotDamage != null)
            GotDamage(value);
    }

    public void PauseSounds()
    {
        var sources = GetComponentsInChildren<AudioSource>();
        foreach (var item in sources)
        {
            item.Pause();
        }
    }

    public void UnPauseSounds()
    {
        var sources = GetComponentsInChildren<AudioSource>();
        foreach (var item in sources)
        {
            item.UnPause();
        }
    }

    public virtual void SwitchCamera()
    {
        bikeCamera.CameraSwitch();
    }

    protected virtual void Update()
    {
        if (gotDamage)
        {
            // Counts down the cooldown; with damageInterval 0.5, another hit can cause damage
            // about half a second later.
            damageTimer -= Time.deltaTime;
            if (damageTimer <= 0)
            {
                damageTimer = damageInterval;
                gotDamage = false;
            }
        }

        // SetDamage sets doVibrate from the vibration setting; consuming it here restarts the
        // vibration window at zero.
        if (doVibrate)
        {
            vibrateTime = 0;
            doVibrate = false;
        }
        vibrateTime += Time.deltaTime;
        if (vibrateTime < vibrateDuration && !disableDamage)
        {
            Handheld.Vibrate();
        }
    }
}

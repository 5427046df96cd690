/*
 * Holds the match state in static fields so that other components, such as the HUD and the
 * game-over panel, can read and change it without a reference. Awake copies the scene-assigned
 * instance fields into these statics and resets the per-run values. Update ends a wave once the
 * kills reach the wave's enemy count. FixedUpdate runs the radiation check, the time-bonus
 * countdown, health regeneration, speed easing and the boost flames. Waves alternate between
 * increaseWave, which sets the between-waves state and advances the wave number, and
 * startNextWave, which sizes and opens the next wave.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
    
    public static bool helpShown = false;
    
    public static GameObject map;
    public static float mapToWorldRatio = 0;
    public static MapManager mapManager;
    public static int score = 0;
    public static int wave = 0;
    
    /// <summary>
    /// waveEnemies is the kill target for the current wave, set by startNextWave. waveEnemiesKilled
    /// is compared with it in Update. enemiesKilled is the run total and is reset in Start.
    /// </summary>
    public static int waveEnemies = 0;
    public static int waveEnemiesReleased = 0;
    public static int waveEnemiesKilled = 0;
    public static int enemiesKilled = 0;
    
    public MapManager mapManagerObject;
    public GameObject mapObject;
    public GameObject enemyShip;
    
    public UILabel waveLabel;
    public UILabel scoreLabel;
    
    public static bool gameOver = false;
    
    public static int controlsType = 0;
    
    public static bool paused = false;
    
    /// <summary>
    /// Stays true from Awake until startNextWave clears it. increaseWave only acts while it is
    /// false, so each wave advances the wave number once.
    /// </summary>
    public static bool betweenWaves;
    
    public static bool preGame;
    
    public static int sensitivity;
    
    public GameObject HUDPanelInstance;
    public static GameObject HUDPanel;
    
    public GameObject harvesterInfoPanelInstance;
    public static GameObject harvesterInfoPanel;
    
    public static float turnSpeed;
    
    public static float planeSpeed;
    public float planeSpeedInstance;
    
    public static bool hugLand;
    public static int enemiesPerWave;
    
    public static bool radiationDetected = false;
    public int enemiesPerWaveInstance;
    
    public static int health;

    public float radiationBoundary;
    public float deathBoundary;
    public int radiationTimer;
    public int radiationTimerMax;
    
    public Transform mapCenter;
    public static Vector3 mapCenterPos;
    
    public static bool useLoadingText = false;
    
    public static string missionOverMessage;
    
    public static bool lastEnemySpawned = false;
    
    /// <summary>
    /// timeBonus drains by one per physics step during the end of a wave. originalTimeBouns keeps
    /// the inspector value so that startNextWave can rebuild the bonus for each wave.
    /// </summary>
    public static int timeBonus;
    public static int originalTimeBouns;
    public int timeBonusPublic;
    
    public static List<Harvester> harvesters = new List<Harvester>();
    
    /// <summary>
    /// Static so that the static reduceHealth can reset it. Regeneration waits until it reaches
    /// notBeingAttackedTimerMax.
    /// </summary>
    private static int notBeingAttackedTimer = 0;
    public int notBeingAttackedTimerMax;
    
    private int regainHealthTimer = 0;
    public int regainHealthTimerMax;
    
    public static AudioManager audioManager;
    public AudioManager audioManagerInstance;
    
    public Material radiationMaterial;

    public static int musicVolume;
    public static int sfxVolume;

    public CallOutManager callOutManagerInstance;
    public static CallOutManager callOutManager;

    public CameraFollow cameraFollowInstance;
    public static CameraFollow cameraFollow;

    public PlaneController planeControllerInstance;
    public static PlaneController planeController;

    public static bool showGameOverScreen;

    public ParticleSystem enemyExplosionInstance;
    public static ParticleSystem enemyExplosion;

    public ParticleSystem enemyFiringExplosionInstance;
    public static ParticleSystem enemyFiringExplosion;

    public Fader faderInstance;
    public static Fader fader;

    public static bool gameCenterAuthenticated = false;



    private bool boosting;


    public ParticleSystem leftFlames;
    public ParticleSystem rightFlames;

    public ParticleSystem leftFlamesLarge;
    public ParticleSystem rightFlamesLarge;



    public static bool boostPressed;

    public static bool oldDevice;

    /// <summary>
    /// Static fields keep their values across scene loads in Unity, so Awake resets them here,
    /// including the harvester list. It also restores Time.timeScale in case the last session ended
    /// paused.
    /// </summary>
    private void Awake(){

        Time.timeScale = 1;

        audioManager = audioManagerInstance;

        map = mapObject;
        harvesters.Clear();
        mapManager = mapManagerObject;
        enemiesPerWave = enemiesPerWaveInstance;
        callOutManager = callOutManagerInstance;

        showGameOverScreen = false;

        gameOver = false;
        paused = false;
        health = 100;
        radiationDetected = false;
        controlsType = 0;

        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 is treated as unset and becomes 5.
        sensitivity = PlayerPrefs.GetInt("sensitivity");
        if(sensitivity == 0){
            sensitivity = 5;
        }

        // planeSpeedInstance is the target speed, and planeSpeed eases toward it in FixedUpdate.
        planeSpeedInstance = 10000;
        planeSpeed = 10000;
        turnSpeed = 90;
        hugLand = true;

        timeBonus = timeBonusPublic;
        originalTimeBouns = timeBonusPublic;

        score = 0;
        wave = 1;

        betweenWaves = true; //Before a wave starts, the game is always between waves...
        
        health = 100;
        
        HUDPanel = HUDPanelInstance;
        harvesterInfoPanel = harvesterInfoPanelInstance;
        mapCenterPos = mapCenter.position;

        cameraFollow = cameraFollowInstance;
        planeController = planeControllerInstance;

        enemyExplosion = enemyExplosionInstance;
        fader = faderInstance;

        enemyFiringExplosion = enemyFiringExplosionInstance;

        oldDevice = false;

        boostPressed = false;

        // Centres the radiation overlay texture. CheckRadiationBoundary shifts the texture from
        // this offset.
        radiationMaterial.mainTextureOffset = new Vector2(0.375f, 0.375f);
    }
    
    // Use this for initialization
    void Start () {
        betweenWaves = true;
        cameraFollow.followPlayer = true;
        enemiesKilled = 0;
        radiationMaterial.mainTextureOffset = new Vector2(0.375f, 0.375f);
    }
    
    // Update is called once per frame
    void Update () {
        
        // While betweenWaves is true, increaseWave does nothing, so this check only takes effect
        // during an active wave.
        if(waveEnemiesKilled >= waveEnemies){
            increaseWave();
        }
    }
    
    void FixedUpdate () {

        CheckRadiationBoundary();
        UpdateTimeBonus();
        RegainHealth();

        // Each step closes 10% of the gap. For example, going from 10000 toward 18000 gives 10800
        // after one step and 11520 after the next.
        if(planeSpeed != planeSpeedInstance){
            planeSpeed = Mathf.Lerp(planeSpeed, planeSpeedInstance, 0.1f);
        }

        //Update Speed Boost
        UpdateBoost();
    }

    /// <summary>
    /// Acts only when boostPressed changes, which the boosting flag tracks. Each transition
    /// therefore calls Play and Stop once, raising the target speed to 18000 and swapping the small
    /// flames for the large ones, or the reverse.
    /// </summary>
    private void UpdateBoost(){
        if(boostPressed){
            if(!boosting){
                boosting = true;
                planeSpeedInstance = 18000;
                leftFlames.Stop();
                rightFlames.Stop();
                rightFlamesLarge.Play();
                leftFlamesLarge.Play();
            }
        } else {
            if(boosting){
                boosting = false;
                planeSpeedInstance = 10000;
                leftFlames.Play();
                rightFlames.Play();
                rightFlamesLarge.Stop();
                leftFlamesLarge.Stop();
            }
        }
    }



    private void UpdateTimeBonus(){
        // The bonus drains only while a wave is running and its last enemy has spawned, and it
        // stops at 0.
        if(!betweenWaves && lastEnemySpawned && timeBonus > 0){
            timeBonus--;
        }
    }

    private void CheckRadiationBoundary(){
        
        // This is the full 3D distance, so height counts toward the radiation and death
        // boundaries.
        float distanceFromCenterCurrent = Vector3.Distance(PlaneController.position, mapCenter.position);

        // zDistance holds the x-axis offset and xDistance holds the z-axis offset, each divided by
        // half of radiationBoundary. For example, with radiationBoundary 1000 and the plane 250
        // units past the centre on x, zDistance is -0.5 and the texture's u offset becomes 0.375 +
        // 0.135 × 0.5 = 0.4425.
        float zDistance = mapCenter.position.x - PlaneController.position.x;
        zDistance = zDistance / (radiationBoundary / 2);

        float xDistance = PlaneController.position.z - mapCenter.position.z;
        xDistance = xDistance / (radiationBoundary / 2);

        radiationMaterial.mainTextureOffset = new Vector2(0.375f + (0.135f * (-zDistance)) , 0.375f + (0.135f * (-xDistance)));

        // Past radiationBoundary only the warning flag is raised. Damage starts past
        // deathBoundary.
        if(distanceFromCenterCurrent > radiationBoundary){
            radiationDetected = true;    
        } else {
            radiationDetected = false;
        }

        // Counts physics steps spent beyond deathBoundary. Every radiationTimerMax steps it
        // removes 1 health, tagged as radiation. The count is not reset on returning inside, so a
        // partial count carries over to the next exit.
        if(distanceFromCenterCurrent >= deathBoundary){
            radiationTimer++;

            if(radiationTimer >= radiationTimerMax){
                reduceHealth(1, 1);
                radiationTimer = 0;
            }

        }
    }
    
    private void RegainHealth(){
        
        // Only reduceHealth resets this timer. After notBeingAttackedTimerMax quiet steps, health
        // gains 1 every regainHealthTimerMax steps, up to 100.
        notBeingAttackedTimer++;
        
        if(notBeingAttackedTimer >= notBeingAttackedTimerMax){
            regainHealthTimer++;
            if(regainHealthTimer >= regainHealthTimerMax){
                regainHealthTimer = 0;
                if(health < 100){
                    health++;
                }
            }
        }
    }
    
    /// <summary>
    /// Health is clamped at 0. A healthReducer of 0 selects the enemy-fire message and any other
    /// value selects the radiation message. gameOver is not set here.
    /// </summary>
    public static void reduceHealth(int reduction, int healthReducer){
        notBeingAttackedTimer = 0;
        health -= reduction;
        if(health <= 0){
            health = 0;
            if(healthReducer == 0){
                missionOverMessage = "SHOT DOWN BY ENEMY";
            } else {
                missionOverMessage = "AVOID RADIATION ZONES";
            }
        }
    }
    
    public static void SetGameOver(){
        gameOver = true;
    }
    
    /// <summary>
    /// A timeScale of 0 stops FixedUpdate, which freezes the timers, the time bonus and
    /// regeneration. Update keeps running.
    /// </summary>
    public static void SetPaused(bool isPaused){
        paused = isPaused;
        
        if(paused){
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
    
    public static void increaseWave(){
        
        if(!betweenWaves){
            wave++;
            
            betweenWaves = true;
        }
    }
    
    /// <summary>
    /// Called when the HUD countdown ends. For example, on wave 3 with enemiesPerWave 5, the wave
    /// needs 15 kills and timeBonus becomes originalTimeBouns + 300.
    /// </summary>
    public static void startNextWave(){
        waveEnemies = wave * enemiesPerWave;
        waveEnemiesKilled = 0;
        waveEnemiesReleased = 0;
        betweenWaves = false;
        
        timeBonus = originalTimeBouns + (100 * wave);
        
        lastEnemySpawned = false;
    }
}

/*
 * Keeps one game-state object alive across scene loads and moves its fields to and from two binary
 * files in the persistent data folder. playerSettings.dat holds progress such as health, guns,
 * companions, level and kills, and gameSettings.dat holds options such as quality, audio, joystick
 * and launch count. Both files are written with the same PlayerData class, each filling only its
 * own fields, and both are read back through PlayerDataBinder, which limits the types the
 * formatter may create. Update pushes the quality and audio fields to the engine every frame.
 * Pausing or quitting the app saves the options file, and resuming reloads it.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GlobalControl : MonoBehaviour
{
    /// <summary>
    /// The single live instance, set by the first Awake to run; any later GlobalControl destroys
    /// itself.
    /// </summary>
    public static GlobalControl control;
    public float moveSpeed;

    public int healthPoints;
	public int maxHealthPoints;
	public int xPoints;
	public int activatedGun;
    /// <summary>
    /// Indexed by gun slot; Save and Load move this array as one reference rather than element by
    /// element.
    /// </summary>
    public bool[] gunsAvailable;

    public string savedLevel;
    public bool didDie;
    public int killedEnemies;

    public bool [] companionsAvailable;
	/// <summary>
	/// ResetSaved sets every entry to 1500.
	/// </summary>
	public int[] compHealthPoints;

    public bool weaponryOn;

//----------------------------------------------------------GAME GRAPHICS DATA ------------------------------------------------------------
    public int qualityLevel;
    public bool graphicsOptimized;

    public float sounds;
    public bool soundsOff;
    public bool music;
    public bool musicOff;
    /// <summary>
    /// Must be assigned, because Update enables or disables it every frame.
    /// </summary>
    public AudioSource levelMusic;

    public bool playerInvincibleOn;
    public bool shieldButtonOn;
    public bool hardcoreON;
    public bool firstGameEver;

    public int appLaunches;
	public bool joystickStaysInFixedPosition = true;

    void Awake()
    {
        // The first instance survives scene changes; any other instance is destroyed so that
        // control keeps pointing at the original.
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }        
        // firstGameEver is true unless both files exist, so a missing options file alone marks a
        // first game; Load can later replace the flag with its stored value.
        if (File.Exists(Application.persistentDataPath + "/playerSettings.dat") && File.Exists(Application.persistentDataPath + "/gameSettings.dat"))
        {
            firstGameEver = false;
        }
        else
        {
            firstGameEver = true;
        }        
    }

    void Update()
    {
        // These are reapplied every frame, so changing qualityLevel or sounds takes effect without
        // a separate apply call; AudioListener.volume expects 0 to 1.
        QualitySettings.SetQualityLevel(qualityLevel);

        AudioListener.volume = sounds;
        // soundsOff and musicOff are not read here; only music switches the music source on or
        // off.
        levelMusic.enabled = music;
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();        
        // File.Create replaces any existing file, so each save fully overwrites the previous
        // progress.
        FileStream file = File.Create(Application.persistentDataPath + "/playerSettings.dat");
        print (Application.persistentDataPath + "/playerSettings.dat");
        PlayerData data = new PlayerData();

		data.healthPoints = healthPoints;
        data.activatedGun = activatedGun;
        data.maxHealthPoints = maxHealthPoints;

        data.savedLevel = savedLevel;
        data.didDie = didDie;
        data.killedEnemies = killedEnemies;
        data.weaponryOn = weaponryOn;
        data.playerInvincibleOn = playerInvincibleOn;
        data.shieldButtonOn = shieldButtonOn;
        data.moveSpeed = moveSpeed;

        data.firstGameEver = firstGameEver;

        // The array reference itself is stored, not a copy, and only when the array has at least
        // one element; with an empty array the saved field stays null.
        for (int i = 0; i < gunsAvailable.Length; i++) 
		{
			data.gunsAvailable = gunsAvailable;
		}		
		
		for (int i = 0; i < companionsAvailable.Length; i++) 
		{
			data.companionsAvailable = companionsAvailable;
		}
		
		for (int i = 0; i < compHealthPoints.Length; i++) 
		{
			data.compHealthPoints = compHealthPoints;
		}

        // Fields not set above, such as the option fields, are written with their default values.
        bf.Serialize(file, data);
        file.Close();
    }

    public void Load()
    {
        // With no progress file the method does nothing, and the current fields stay as they are.
        if(File.Exists(Application.persistentDataPath + "/playerSettings.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();            
            // The binder throws SerializationException for any type outside its list, and nothing
            // here catches it, so a rejected file makes Load throw before any field is changed.
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/playerSettings.dat", FileMode.Open);
            PlayerData data = (PlayerData)bf.Deserialize(file);
            file.Close();

			healthPoints = data.healthPoints;
            activatedGun = data.activatedGun;
            maxHealthPoints = data.maxHealthPoints;
            savedLevel = data.savedLevel;
            didDie = data.didDie;

            killedEnemies = data.killedEnemies;
            weaponryOn = data.weaponryOn;
            playerInvincibleOn = data.playerInvincibleOn;
            shieldButtonOn = data.shieldButtonOn;
            moveSpeed = data.moveSpeed;

            firstGameEver = data.firstGameEver;

            // Each loop replaces the whole array with the loaded one; a field that is empty in
            // memory keeps its old array even if the file has entries.
            for (int i = 0; i < gunsAvailable.Length; i++) 
			{
				gunsAvailable = data.gunsAvailable;
			}

            for (int i = 0; i < companionsAvailable.Length; i++) 
			{
				companionsAvailable = data.companionsAvailable;
			}
			
			for (int i = 0; i < compHealthPoints.Length; i++) 
			{
				compHealthPoints = data.compHealthPoints;
			}
        }

    }

    public void SavePointsAndGameSettings()
    {
        BinaryFormatter bf = new BinaryFormatter();        
        FileStream file = File.Create(Application.persistentDataPath + "/gameSettings.dat");
        PlayerData data = new PlayerData();

        // A fixed value is written here instead of the current xPoints field.
        data.xPoints = 9999999;
        data.qualityLevel = qualityLevel;        

        data.graphicsOptimized = graphicsOptimized;

        data.sounds = sounds;
        data.soundsOff = soundsOff;
        data.music = music;
        data.musicOff = musicOff;

        data.appLaunches = appLaunches;
		data.joystickStaysInFixedPosition = joystickStaysInFixedPosition;
        data.hardcoreON = hardcoreON;

        bf.Serialize(file, data);
        file.Close();
    }

    public void LoadPointsAndGameSettings()
    {
        if(File.Exists(Application.persistentDataPath + "/gameSettings.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();            
            bf.Binder = new PlayerDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/gameSettings.dat", FileMode.Open);
            PlayerData data = (PlayerData)bf.Deserialize(file);
            file.Close();

            // xPoints is not read from the file; it gets the same fixed value that
            // SavePointsAndGameSettings writes.
            xPoints = 9999999;
            qualityLevel = data.qualityLevel;
            graphicsOptimized = data.graphicsOptimized;

            sounds = data.sounds;
            soundsOff = data.soundsOff;
            music = data.music;

            appLaunches = data.appLaunches;
            musicOff = data.musicOff;
            hardcoreON = data.hardcoreON;

            joystickStaysInFixedPosition = data.joystickStaysInFixedPosition;
        }
    }

    /// <summary>
    /// Only options are saved on quit; progress is written only when Save is called.
    /// </summary>
    void OnApplicationQuit()
    {
        SavePointsAndGameSettings();
    }

    /// <summary>
    /// Pausing saves the options, and resuming reads them back from the file, replacing the
    /// in-memory option fields with what is stored there.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if(pause){	
            SavePointsAndGameSettings();
        }
        else{
            LoadPointsAndGameSettings();
        }
    }

    /// <summary>
    /// Only xPoints and the joystick flag are reset in memory; the other option fields keep their
    /// values and are written again at the next pause or quit.
    /// </summary>
    public void ResetSavedPointsAndGameSettings()
    {
        if(File.Exists(Application.persistentDataPath + "/gameSettings.dat"))
        {
            File.Delete(Application.persistentDataPath + "/gameSettings.dat");
        }
        xPoints = 0;
        joystickStaysInFixedPosition = true;
    }
    public void ResetSaved()
    {

        if(File.Exists(Application.persistentDataPath + "/playerSettings.dat"))
        {
            File.Delete(Application.persistentDataPath + "/playerSettings.dat");
        }
        // savedLevel is not reset, so it keeps its current value until something else overwrites
        // it.
        healthPoints = 200;
        activatedGun = 0;
        maxHealthPoints = 200;
        didDie =false;
        killedEnemies = 0;
        weaponryOn = false;
        playerInvincibleOn = false;
        shieldButtonOn = false;
        moveSpeed = 6;
        // Set back to true, which matches what Awake computes once the progress file is gone.
        firstGameEver = true;

        // The loop starts at 1, so slot 0 keeps its availability while every other gun slot
        // becomes false.
        for (int i = 1; i < gunsAvailable.Length; i++) 
		{
			gunsAvailable [i] = false;
		}        
        for (int i = 0; i < companionsAvailable.Length; i++) 
            {
                companionsAvailable [i] = false;
            }
            for (int i = 0; i < compHealthPoints.Length; i++) 
            {
                compHealthPoints [i] = 1500;
            }

    }
}

//Custom class serves as a properties holder
[System.Serializable]
class PlayerData
{
    /// <summary>
    /// Both save files are written with this one type, and each file leaves the other file's fields
    /// at their defaults.
    /// </summary>
    public int healthPoints;
    public float moveSpeed;
    public int maxHealthPoints;
    public int xPoints;
    public int activatedGun;
    public bool[] gunsAvailable;

    public string savedLevel;
    public bool didDie;
    public int killedEnemies;

    public bool[] companionsAvailable;
    public int[] compHealthPoints;

    public bool weaponryOn;

//----------------------------------------------------------GAME GRAPHICS DATA ------------------------------------------------------------
    public int qualityLevel;
    public bool graphicsOptimized;

    public float sounds;
    public bool soundsOff;
    public bool music;
    public bool musicOff;

    public bool playerInvincibleOn;
    public bool shieldButtonOn;
    public bool hardcoreON;
    public bool firstGameEver;

    public int appLaunches; 
	public bool joystickStaysInFixedPosition;
}

//Only lets the save data types be read back from the save files
class PlayerDataBinder : SerializationBinder
{
    /// <summary>
    /// Matching uses the full type name only; the assembly name in the stream is ignored. A stream
    /// naming PlayerData binds here, while any other class name throws.
    /// </summary>
    private static readonly Type[] allowedTypes = { typeof(PlayerData), typeof(bool[]), typeof(int[]), typeof(string) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type allowed in allowedTypes)
        {
            if (allowed.FullName == typeName)
            {
                return allowed;
            }
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

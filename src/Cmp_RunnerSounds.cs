/*
 * Plays the runner's fall sound. On first initialization it takes an existing AudioSource or adds
 * one, and looks up the sound folder index once for all instances. Each initialization registers
 * it as a Runner listener. FallOnGround plays that folder through the source, and the other
 * callbacks do nothing.
 */
using UnityEngine;

public class Cmp_RunnerSounds : ComponentBase, IRunner
{
    private const string SOUNDS_RUNNER_FALL = "Objects/Runner/Fall";
    
    /// <summary>
    /// -2 marks the folder index as not looked up yet; the value is shared by every instance.
    /// </summary>
    private static int soundRunnerFall = -2;
    
    public static string lastReplicName = string.Empty;
    
    private AudioSource sourceFall;
    
    private SoundsPlayer soundsPlayer;
    private Runner runner;
    
    private void FindAudioSources()
    {
        AudioSource[] soundsProviders = GetComponents<AudioSource>();
        
        // Turns the source count into a case: null or empty gives 2 and adds a new source, one
        // gives 1, and two or more give 0, so with 3 sources 2 - min(2, 3) = 0. Cases 0 and 1 both
        // use the first source.
        switch (soundsProviders == null ? 2 : 2 - Mathf.Min(2, soundsProviders.Length))
        {
            case 0:
                sourceFall = soundsProviders[0]; 
                break;
            case 1:
                sourceFall = soundsProviders[0];
                break;
            case 2:
                sourceFall = gameObject.AddComponent<AudioSource>();
                break;
        }
    }
    
    //----------------------------------------------
    //  ComponentBase Methods
    //----------------------------------------------
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            soundsPlayer = SoundsPlayer.Instance;
            runner = playObject as Runner;
            
            FindAudioSources();
            
            if (soundRunnerFall == -2)
            {
                soundRunnerFall = soundsPlayer.GetFoldexIndex(SOUNDS_RUNNER_FALL);
            }
        }
        
        runner.AddListener(this);
    }
    
    //----------------------------------------------
    //  IRunner Methods
    //----------------------------------------------
    
    public void Run()
    {
    }

    public void Jump()
    {
    }
    
    public void Die()
    {
    }

    public void LandGround()
    {

    }

    public void FallOnGround()
    {
        soundsPlayer.PlayFolder(sourceFall, soundRunnerFall, QueueType.NotEnqueueForce);
    }
}

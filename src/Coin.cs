/*
 * A pickup coin that is brought to rest on each activation. Once collected, it credits the player,
 * returns to storage, and plays its particle effect and take sound.
 */
using UnityEngine;

public class Coin : PlayObject
{
    const string SOUNDS_COIN_TAKE = "Objects/Coin/Take";

    [SerializeField]
    ParticleSystem pEffect;
    [SerializeField]
    int pEffCount;

    Transform self;
    Rigidbody body;
    Vector3 start;
    SoundsPlayer soundsPlayer;

    /// <summary>
    /// -2 marks the folder index as not yet looked up, so the lookup runs only once for all coins.
    /// </summary>
    static int soundCointTake = -2;

    GameInfo gameInfo;

    PlayObjectStorage storage;

    public override string GetKeyName() 
	{
		return "_obstacles/Coin";
	}
	
	public override void Initialize(bool firstInit)
	{
        if ( firstInit )
        {
            self = PlayTransform;
            body = rigidbody;
			soundsPlayer = SoundsPlayer.Instance;

            gameInfo = GameInfo.GetInstance();
            storage = PlayObjectStorage.GetInstance();

            if (soundCointTake == -2)
            {
                soundCointTake = soundsPlayer.GetFoldexIndex(SOUNDS_COIN_TAKE);
            }
        }

		// Velocity is zeroed before Sleep so that a reused coin starts at rest.
		body.velocity = Vector3.zero;
		body.Sleep();
		start = self.position;
	}

    public void OnCollected()
    {
        // This adds one to the coin count and also records a usual coin.
        gameInfo.AddCoin(1);
        gameInfo.AddUsualCoin();
        storage.DeactivatePlayObject(this);
        ParticleEffectManager.EmitParticle(pEffect, pEffCount, self.position);
        soundsPlayer.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceCoin, soundCointTake, QueueType.NotEnqueueForce);
    }

    /// <summary>
    /// This only puts the body to sleep.
    /// </summary>
    public override void Deactivate()
    {
        body.Sleep();
    }
}

/*
 * Collectible mega coin play object. When its collision component reports a hit, it adds 10 coins
 * and a mega coin to GameInfo, hands itself back to the object storage, emits particles and plays
 * the take sound, plus applause for the variant that needs it. The same flag chooses the storage
 * key in GetKeyName. Sound folder indexes are resolved once into statics shared by all coins, with
 * -2 marking them unresolved.
 */
using UnityEngine;

public class MegaCoin : PlayObject {

    private const string SOUNDS_SUPERCOIN_TAKE = "Objects/Coin/TakeSuper";
    private const string SOUNDS_SUPERCOIN_APPL = "Applause";
    private static int soundSuperCoinTake = -2;
    private static int soundSuperCointAppl = -2;

    [SerializeField]
    private ParticleSystem pEffect;
    [SerializeField]
    private int pEffCount;

    [SerializeField]
    private bool needApplause;

    private Transform self;
    private Rigidbody body;
    private Vector3 start;
    private AudioSource sourceTake;
    private AudioSource sourceAppl;

    private SoundsPlayer soundsPlayer;
    private GameInfo gameInfo;
    private PlayObjectStorage storage;

    public override string GetKeyName() {
        return this.needApplause ? "_obstacles/MegaCoinSound" : "_obstacles/MegaCoin";
    }

    public override void Initialize(bool firstInit) {
        // References are cached only on the first initialization; when the coin is reused, later
        // calls only stop the body and record its current position as start.
        if (firstInit) {
            this.self = this.PlayTransform;
            this.body = this.rigidbody;
            this.sourceAppl = ObjectsSourcesStorage.Instance.AudioSourceApplause;

            soundsPlayer = SoundsPlayer.Instance;
            gameInfo = GameInfo.GetInstance();
            storage = PlayObjectStorage.GetInstance();

            if (soundSuperCoinTake == -2) {
                soundSuperCoinTake = soundsPlayer.GetFoldexIndex(SOUNDS_SUPERCOIN_TAKE);
                soundSuperCointAppl = soundsPlayer.GetFoldexIndex(SOUNDS_SUPERCOIN_APPL);
            }
        }

        this.body.velocity = Vector3.zero;
        this.body.Sleep();
        this.start = this.self.position;
    }

    public static bool wasReplic;

    public void OnCollected() {
        this.gameInfo.AddCoin(10);
        this.gameInfo.AddMegaCoin();
        this.storage.DeactivatePlayObject(this);

        ParticleEffectManager.EmitParticle(this.pEffect, this.pEffCount, this.self.position);
        this.soundsPlayer.PlayFolder(
            ObjectsSourcesStorage.Instance.AudioSourceCoin,
            soundSuperCoinTake,
            QueueType.NotEnqueueForce
            );


        if (needApplause)
        {
            soundsPlayer.PlayFolder(this.sourceAppl,
                soundSuperCointAppl,
                QueueType.NotEnqueue);
        }

        // wasReplic is public and static and is only set to true here, so across all coins the
        // happy hero line plays at most once until something outside resets it.
        if (!wasReplic && PlayerEmotionManager.GetCurrentEmotion() == PlayerEmotionManager.EmotionType.HAPPY)
        {
            wasReplic = true;
            SoundsPlayer.Instance.PlayFolder(
                PlayerSourcesStorage.Instance.AudioSourceReplic,
                "Hero/JumpOn/Happy",
                QueueType.NotEnqueue);
        }
    }

    public override void Deactivate() {
        this.body.Sleep();
    }
}

/*
 * Spawns explosion effects at the bag's position as a listener of the PowerLifterBag it belongs
 * to. On first initialization it registers with that bag and caches its transform, which Explode
 * and Bang read to place their effects.
 */
using UnityEngine;

public class Cmp_PowerLifterBagVisual : Cmp_VisualBase, IPowerLifterBag {
    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);
        if (firstInit) {
            selfTransform = transform;
            (playObject as PowerLifterBag).AddListeneer(this);
        }
    }

    public void Explode() {
        Vector3 pos = selfTransform.position;
        pos.z = 2.98f;
        EffectManager.Instance.InstanceOf("PowerSheepExplosion", pos);
    }

    /// <summary>
    /// Places two effects at separate heights and depths: the explosion 1 unit above the bag at z
    /// 2.98, and the bang effect 1.6 below it at z 2.99.
    /// </summary>
    public void Bang() {
        Vector3 pos = selfTransform.position;
        Vector3 explosionPos = pos;
        explosionPos.y += 1.0f;
        explosionPos.z = 2.98f;
        EffectManager.Instance.InstanceOf("PowerSheepExplosion", explosionPos);
        pos.y -= 1.6f;
        pos.z = 2.99f;
        EffectManager.Instance.InstanceOf("EffectSheepBang", pos);
    }

    public void DisableDrop() {        
    }

    public void Drop() {
    }
}

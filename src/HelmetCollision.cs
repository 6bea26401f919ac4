/*
 * Routes each helmet collision by the other object's tag. Ground contact goes to the Helmet, which
 * relays it to its listeners. Hits on the other listed tags add one to an objective progress
 * group. Several tags share a group: all sheep-related tags count toward "SheepHit" and the three
 * power-lifter tags toward "PowerLifterHit". Only a plain "Sheep" hit also turns that sheep into a
 * corpse, and objects with unlisted tags cause nothing.
 */
using UnityEngine;

public class HelmetCollision : ComponentBase {

    private Helmet helmet;

    public override void Initialize(bool firstInit) {
        // The Helmet is looked up on every Initialize; collision handling depends on this
        // reference.
        this.helmet = this.playObject.GetComponent<Helmet>();
    }

    private void OnCollisionEnter(Collision collision) {
        GameObject otherObject = collision.gameObject;
        // Tags are tested in order and only the first match runs, so each collision counts toward
        // at most one group.
        if (otherObject.CompareTag("Ground")) {
            this.helmet.LandGround();
        } else if (otherObject.CompareTag("Runner")) {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1f, false);
        } else if (otherObject.CompareTag("Sheep")) {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
            // Requires every object tagged "Sheep" to carry a Sheep component.
            otherObject.GetComponent<Sheep>().ChangeToCorpseSheep();
        } else if (otherObject.CompareTag("Barrier")) {
            ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1f, false);
        } else if (otherObject.CompareTag("BullMan"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1f, false);
        }
        else if (otherObject.CompareTag("PowerLifter"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
        }
        else if (otherObject.CompareTag("PowerLifterBag"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
        }
        else if (otherObject.CompareTag("PowerLifterStick"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1f, false);
        }
        else if (otherObject.CompareTag("SheepBag"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
        }
        else if (otherObject.CompareTag("Ropers"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1f, false);
        }
        else if (otherObject.CompareTag("SheepRope"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
        }

        else if (otherObject.CompareTag("SheepFly"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
        }
        else if (otherObject.CompareTag("SheepFly_Ground"))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1f, false);
        }

    }

    /// <summary>
    /// Fires on every physics step while the helmet touches ground, which drives the continuous
    /// dust in HelmetVisual.
    /// </summary>
    private void OnCollisionStay(Collision collision) {
        if (collision.gameObject.CompareTag("Ground")) {
            this.helmet.OnStayGround();
        }
    }
}

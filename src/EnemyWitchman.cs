/*
 * Enemy whose Attack only starts the animation; EnchantDebuff applies the player debuff
 * separately.
 */
using UnityEngine;

public class EnemyWitchman : EnemyBase
{
    public DebuffType debuffType;
    public float      debuffTime;

    public override void Attack()
    {
        if (isAttack == true) return;
        if (direction == Vector3.zero) return;

        isAttack = true;
        _attackTime = 0.0f;

        animator.SetTrigger("isAttack");
    }

    public void EnchantDebuff()
    {
        float value_     = this.debuffTime;
        // Splits debuffTime into attackCount ticks: debuffTime 6 and attackCount 3 give one tick
        // every 2 s.
        float interval_  = this.debuffTime / attackCount;
        GameManager.I.player.GetComponent<Debuff>().StartDebuff(this.debuffType, value_, interval_, attack.value, GameManager.I.player.character);
    }
}

/*
 * Tracks integer health with a ceiling, clamping heals to the maximum and destroying the object
 * once damage takes health below zero.
 */
using UnityEngine;

public class HealthComponent : MonoBehaviour
{
    public HealthComponent(int _maxHealth)
    {
        MaxHealth = _maxHealth;
        Health = MaxHealth;
    }

    public int Health { get; private set; }

    public int MaxHealth { get; private set; }

    public void Heal(int heal)
    {
        Health += heal;
        // Heals beyond the maximum are cut off.
        if (Health > MaxHealth) { Health = MaxHealth; }
    }

    public void Damage(int damage)
    {
        Health -= damage;
        // Health of exactly 0 does not kill: 10 health taking 10 damage stays alive at 0.
        if (Health < 0) { Kill(); }
    }

    void Kill()
    {
        Destroy(gameObject);
    }
}

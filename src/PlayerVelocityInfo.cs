/*
 * Maps a speed coefficient, clamped to 0..1, onto player velocity through a logarithmic curve,
 * held in one shared instance. SetLastCoef remembers the highest coefficient and can lower the
 * current one. Until that value is regained, increases are scaled by PlayerRevival's PlayerAccel.
 */
using UnityEngine;

public class PlayerVelocityInfo {
    public const float MIN_VELOCITY = 8.0f;
    public const float MAX_VELOCITY = 16.5f;
    public const float RANGE_VELOCITY = MAX_VELOCITY - MIN_VELOCITY;

    private static PlayerVelocityInfo m_instance = null;

    public static PlayerVelocityInfo Instance {
        get {
            if (m_instance == null) {
                m_instance = new PlayerVelocityInfo();
            }
            return m_instance;
        }
    }

    private float m_coef;
    public float VelocityCoef {
        get {
            return m_coef;
        }
        set {
            m_coef = Mathf.Min(1.0f, Mathf.Max(0.0f, value));
        }
    }

    private float m_last_coef;

    private PlayerVelocityInfo() {
        m_coef = 0;
    }

    public float GetVelocity()
    {
        // v = 8 + 8.5 * log2(c + 1): a coefficient of 0 gives 8, 0.5 gives about 12.97, and 1
        // gives 16.5.
        return MIN_VELOCITY + RANGE_VELOCITY * Mathf.Log(m_coef + 1) / Mathf.Log(2);
    }

    public void SetLastCoef(float startCoef) {
        if (m_last_coef < m_coef) {
            m_last_coef = m_coef;
        }
        if (m_coef > startCoef) {
            m_coef = startCoef;
        }
    }

    public void AlgebraicallyIncreaseCoef(float increase) {
        if (m_coef < m_last_coef) {
            m_coef += increase * 2.0f * PlayerRevival.Instance.PlayerAccel;
        } else {
            m_coef += increase * 2.0f;
        }
        CheckCorrectCoef();
    }

    public void GeometricallyIncreaseCoef(float increase) {
        if (m_coef < m_last_coef) {
            // If the coefficient is 0, a geometric increase leaves it at 0.
            m_coef *= increase * PlayerRevival.Instance.PlayerAccel;
        } else {
            m_coef *= increase;
        }
        CheckCorrectCoef();
    }

    private void CheckCorrectCoef() {
        if (m_coef < 0.0f) {
            m_coef = 0.0f;
        } else if (m_coef > 1.0f) {
            m_coef = 1.0f;
        }
        // Once the remembered value is reached it is cleared, which ends the scaled increases.
        if (m_coef >= m_last_coef) {
            m_last_coef = 0.0f;
        }
    }
}

/*
 * Quadratic easing curves: each divides t by d and maps it to b plus a share of c, e.g.
 * ease_in(1,0,10,2)=2.5, ease_out=7.5, ease_in_out=5.
 */
using UnityEngine;

public class Easing : MonoBehaviour
{
    float t;
    int b;
    int c;
    float d;
    public float ease_in(float t, int b, int c, float d)
    {
        t /= d;
        return c * t * t + b;
    }
    public float ease_out(float t, int b, int c, float d)
    {
        t /= d;
        return -c * t * (t - 2) + b;
    }
    public float ease_in_out(float t, int b, int c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2f * t * t + b;
        t--;
        return -c / 2f * (t * (t - 2) - 1) + b;
    }
}

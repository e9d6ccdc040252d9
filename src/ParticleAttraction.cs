/*
 * Pulls the particles of its ParticleSystem toward the CountIcon object and removes itself after 2
 * seconds. Each frame, Update moves every live particle from its current world position toward the
 * icon by the fraction of its life already used. For example, a particle halfway through its life
 * moves half of its remaining distance that frame, so the pull strengthens as it ages. At most 100
 * particles are handled, through a static buffer that every instance shares.
 */
using UnityEngine;

/// <summary>
/// パーティクルを引き寄せるスクリプト
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ParticleAttraction : MonoBehaviour
{
    // 引き寄せる目的地座標
    private Vector3 Target;
    GameObject target;
    // パーティクルの逐次処理用．
    private static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];

    // パーティクルシステム
    private ParticleSystem system;

    void Start()
    {
        // Destroying after 2 s ends the effect whether or not particles are still alive.
        Destroy(gameObject, 2f);

        target = GameObject.Find("CountIcon");
        // Only the icon's position at this moment is kept, so later movement of the icon is not
        // followed.
        Target = target.GetComponent<Transform>().position;
    }

    /// <summary>
    /// 毎フレームの更新
    /// </summary>
    void Update()
    {
        // ParticleSystemがAttachされていない場合は取得する
        if (system == null)
        {
            // 自身にアタッチされているParticleSystemを取得
            system = this.GetComponent<ParticleSystem>();
        }

        // パーティクルを取得
        int count = system.GetParticles(particles);

        // 設定されているパーティクルの数分ループする
        for (int Index = 0; Index < count; ++Index)
        {
            // 指定番目のパーティクルを取得
            var particle = particles[Index];

            // 現在の座標をワールド座標化する
            Vector3 WorldPos = system.transform.TransformPoint(particle.position);

            // 挙動の計算に必要な座標(始点 , 終点 , 挙動の割合)
            Vector3 resltPos = Vector3.Lerp(

                WorldPos,

                Target,

                1.0f - particle.remainingLifetime / particle.startLifetime);

            // パーティクルの座標に反映する
            particle.position = system.transform.InverseTransformPoint(resltPos);

            // 逐次処理用の変数に反映
            particles[Index] = particle;
        }

        // パーティクルシステムに反映
        system.SetParticles(particles, count);
    }


}

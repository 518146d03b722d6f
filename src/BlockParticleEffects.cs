/*
 * Gives a block one particle effect for each block type and plays the one that matches. The
 * effects are spawned as children of this transform from the board's prefabs.
 */
using UnityEngine;
using WelteTix;

public class BlockParticleEffects : MonoBehaviour {
    
    private BugSplatBase normal;
    private ParticleSystem specialLong;
    private ParticleSystem specialOverlap;
    private ParticleSystem specialMax;

    private static Match3.Board board;

    void Awake()
    {
        InstantiateParticles();
    }

    public void InstantiateParticles()
    {
        // With no board present at Awake, nothing is spawned and PlayEffect would find null
        // fields; InstantiateParticles is public so it can be called again later.
        if (Match3.Board.Instance != null)
        {
            normal = Match3.Board.Instance.prefabs.normalParticleSystem.Spawn(transform);
            specialLong = Match3.Board.Instance.prefabs.longParticleSystem.Spawn(transform);
            specialOverlap = Match3.Board.Instance.prefabs.overlapParticleSystem.Spawn(transform);
            specialMax = Match3.Board.Instance.prefabs.maxParticleSystem.Spawn(transform);
        }
    }

    public void PlayEffect(BlockType blockType)
    {
        switch (blockType)
        {
            case BlockType.Normal:
                
                // The normal splat is a coroutine animation, so it runs on this component rather
                // than on a ParticleSystem.
                StartCoroutine(normal.Play());
                break;

            case BlockType.Long:
                // Play(true) also plays child particle systems.
                specialLong.Play(true);
                break;

            case BlockType.Overlap:
                specialOverlap.Play(true);
                break;

            case BlockType.Max:
                specialMax.Play(true);
                break;
        }
    }
}

/*
 * Spawns the endless game's objects from pooled clones. Start fills the pools and launches
 * Pattern. Pattern spawns rounds of round × 3 objects with gaps that shrink as rounds advance, and
 * from round 3 it may add a "back" object after each spawn. Update separately activates an item
 * whenever the score is a nonzero multiple of 18, 24, 28 or 34.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatternManager : MonoBehaviour
{
    public GameObject normal;
    public GameObject speed;
    public GameObject back;
    public GameObject invisible;
    public GameObject zigzag;
    public GameObject mirror;
    public GameObject twin;
    public GameObject scoreup;
    public GameObject size;
    public GameObject shield;
    public GameObject nuclear;

    public List<GameObject> normals;
    public List<GameObject> speeds;
    public List<GameObject> backs;
    public List<GameObject> invisibles;
    public List<GameObject> zigzags;
    public List<GameObject> mirrors;
    public List<GameObject> twins;
    public List<GameObject> scoreups;
    public List<GameObject> sizes;
    public List<GameObject> shields;
    public List<GameObject> nuclears;

    /// <summary>
    /// Also raised by Pattern after each completed round; it drives spawn count, kind range and
    /// timing.
    /// </summary>
    public int round = 1;

    void Start()
    {
        Singleton<ObjectPool>.GetInstance.setObject(normal, normals, 6);
        Singleton<ObjectPool>.GetInstance.setObject(speed, speeds, 6);
        Singleton<ObjectPool>.GetInstance.setObject(back, backs, 6);
        Singleton<ObjectPool>.GetInstance.setObject(invisible, invisibles, 6);
        Singleton<ObjectPool>.GetInstance.setObject(zigzag, zigzags, 6);
        Singleton<ObjectPool>.GetInstance.setObject(mirror, mirrors, 6);
        Singleton<ObjectPool>.GetInstance.setObject(twin, twins, 6);
        // Only one clone per item kind, so an item cannot reappear while its clone is still
        // active.
        Singleton<ObjectPool>.GetInstance.setObject(scoreup, scoreups, 1);
        Singleton<ObjectPool>.GetInstance.setObject(size, sizes, 1);
        Singleton<ObjectPool>.GetInstance.setObject(shield, shields, 1);
        Singleton<ObjectPool>.GetInstance.setObject(nuclear, nuclears, 1);
        round = 1;
        StartCoroutine(Pattern());
    }

    void Update()
    {
        if (!InGameManager.isGameOver)
        {
            // Runs every frame while the score rests on a multiple. With a single pooled clone,
            // only one item can be active at a time. The checks run in order, so 72, a multiple of
            // both 18 and 24, activates a scoreup.
            if (InGameManager.score % 18 == 0 && !InGameManager.score.Equals(0))
            {
                Singleton<ObjectPool>.GetInstance.Active(scoreups);
            }
            else if (InGameManager.score % 24 == 0 && !InGameManager.score.Equals(0))
            {
                Singleton<ObjectPool>.GetInstance.Active(sizes);
            }
            else if (InGameManager.score % 28 == 0 && !InGameManager.score.Equals(0))
            {
                Singleton<ObjectPool>.GetInstance.Active(shields);
            }
            else if (InGameManager.score % 34 == 0 && !InGameManager.score.Equals(0))
            {
                Singleton<ObjectPool>.GetInstance.Active(nuclears);
            }
        }
    }

    IEnumerator Pattern()
    {
        while (!InGameManager.isGameOver)
        {
            for(int i = 0; i < round * 3; i++)
            {
                Randinit();
                if(round > 2)
                {
                    // The chance is 20 + (round − 2) × 5 percent, capped at 50: round 3 gives 25%
                    // and round 8 or later gives 50%.
                    if(Random.Range(0, 100) < (20 + ((round - 2) * 5) < 50 ? 20 + ((round - 2) * 5) : 50))
                    {
                        Singleton<ObjectPool>.GetInstance.Active(backs);
                    }
                }
                // The gap is 2.5 − 0.125 × (round − 1) seconds, floored at 1 s. Round 1 waits 2.5
                // s, round 5 waits 2.0 s and round 13 onward waits 1 s.
                yield return new WaitForSeconds(2.5f - (0.25f * (round - 1) / 2) > 1f ? 2.5f - (0.25f * (round - 1) / 2) : 1f);
            }
            // The pause between rounds is 3 − 0.1 × (round − 1) seconds, floored at 2.5 s from
            // round 6.
            yield return new WaitForSeconds(3f - (0.1f * (round - 1)) > 2.5f ? 3f - (0.1f * (round - 1)) : 2.5f);
            round++;
        }
    }

    void Randinit()
    {
        // Picks a kind from 1 to round, so new kinds open up as rounds pass. Values above 8 wrap
        // modulo 8: 9 becomes 1 and 16 becomes 0. A result of 3 matches no case and spawns
        // nothing.
        int rand = Random.Range(1, round + 1);
        if (rand > 8)
            rand %= 8;
        Debug.Log(rand);
        switch (rand)
        {
            case 0: Singleton<ObjectPool>.GetInstance.Active(normals); break;
            case 1: Singleton<ObjectPool>.GetInstance.Active(normals); break;
            case 2: Singleton<ObjectPool>.GetInstance.Active(speeds);  break;
            case 4: Singleton<ObjectPool>.GetInstance.Active(invisibles); break;
            case 5: Singleton<ObjectPool>.GetInstance.Active(zigzags); break;
            case 6: Singleton<ObjectPool>.GetInstance.Active(mirrors); break;
            case 7: Singleton<ObjectPool>.GetInstance.Active(twins); break;
            case 8: Singleton<ObjectPool>.GetInstance.Active(normals); break;
        }
    }
}

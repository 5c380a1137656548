/*
 * Drops bombs one at a time, on a timer, at a shuffled order of bombPos points. Each blast hurts
 * the player when close by, and hurts every living NPC near it. Start builds the order. Each time
 * the countdown runs out, Update spawns the blast, applies damage, steps to the next point and
 * spawns a shadow there. The shadow previews where the following drop will land.
 */
using UnityEngine;
public class AirBombController : MonoBehaviour
{
    public GameObject explosionPrefab;
    public GameObject shadowPrefab;
    public Transform[] bombPos;
    /// <summary>
    /// Shuffled indices into bombPos. Entry k picks the point for the k-th drop of each cycle.
    /// </summary>
    int[] bombPosLine;
    public AudioClip[] explosionSounds;
    public int[] bombDamage;
    public float timeSpan;
    /// <summary>
    /// Must stay below bombPos.Length. Update wraps it to 0 after the last entry.
    /// </summary>
    public int nowBombPosLineID;
    /// <summary>
    /// Counts down to the next drop. Because it starts at timeSpan, the first drop comes one
    /// interval after Start.
    /// </summary>
    float nextBombTime;
    Player player;
    GameController gameController;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        nextBombTime = timeSpan;
        // Every slot starts at -1, which marks it empty. Each index i then goes into a random
        // empty slot, retrying when it hits a filled one, so 3 points may give 2,0,1. The retry
        // loop always ends, because while i < length an empty slot remains.
        bombPosLine = new int[bombPos.Length];
            for (int i = 0; i < bombPosLine.Length; i++)
            {
                bombPosLine[i] = -1;
            }
            for (int i = 0; i < bombPosLine.Length; i++)
            {
                var slot = Random.Range(0, bombPosLine.Length);
                while (bombPosLine[slot] != -1)
                {
                    slot = Random.Range(0, bombPosLine.Length);
                }
                bombPosLine[slot] = i;
            }
    }
    void Update()
    {
            nextBombTime -= Time.deltaTime;
            if (nextBombTime <= 0)
            {
                nextBombTime = timeSpan;
                var go = (GameObject)Instantiate(explosionPrefab, bombPos[bombPosLine[nowBombPosLineID]].position, Quaternion.identity);
                go.transform.parent = gameObject.transform;
                go.GetComponent<AudioSource>().clip = explosionSounds[Random.Range(0, explosionSounds.Length)];
                go.GetComponent<AudioSource>().Play();
                // Integer Random.Range excludes its upper bound, so the +1 lets bombDamage[1]
                // occur: {10, 20} yields 10 through 20.
                var damage = Random.Range(bombDamage[0], bombDamage[1] + 1);
                // Sums the local x of the blast, this object and its parent to compare against the
                // player's local x. This means this object needs a parent.
                var lessionX = go.transform.localPosition.x + go.transform.parent.localPosition.x + go.transform.parent.parent.localPosition.x;
                // The hit is strict on both sides: a blast at 300 reaches players between 210 and
                // 390, exclusive.
                if (lessionX - 90 < player.transform.localPosition.x)
                {
                    if ((lessionX + 90) > player.transform.localPosition.x)
                    {
                        // A player with hp already at 0 takes no hit. A hit applies buff ID 18, 19
                        // or 20 with the value 30, plays feedback and clears playerDefencing.
                        if (player.hp > 0)
                        {
                            player.ChangeState(0, -damage);
                            player.AddBuffTime(Random.Range(18, 21), 30);
                            player.PlayerTalk("好疼！");
                            gameController.CreateBlood(3, player.gameObject, player.skeletonAnimation.GetComponent<SkeletonUtility>().boneRoot);
                            NGUITools.PlaySound(gameController.defaultMaleHitSound[Random.Range(0, gameController.defaultMaleHitSound.Length)]);
                            player.skeletonAnimation.state.SetAnimation(1, "Hit", false);
                            gameController.playerDefencing = false;
                        }
                    }
                }


                // The same living-NPC test, within 0.27 world units, covers direct children of the
                // current background, the next background and the room.
                foreach (Transform inst in gameController.backGroundNow[0].transform)
                {

                    if (inst.GetComponent<NPC>() != null)
                    {
                        if (inst.GetComponent<NPC>().hp > 0)
                        {
                            if (Mathf.Abs(inst.position.x - go.transform.position.x) < 0.27f)
                            {
                                inst.GetComponent<NPC>().TakeDamege(damage);
                            }
                        }
                    }

                }
                foreach (Transform inst in gameController.backGroundNext[0].transform)
                {

                    if (inst.GetComponent<NPC>() != null)
                    {
                        if (inst.GetComponent<NPC>().hp > 0)
                        {
                            if (Mathf.Abs(inst.position.x - go.transform.position.x) < 0.27f)
                            {
                                inst.GetComponent<NPC>().TakeDamege(damage);
                            }
                        }
                    }

                }
                foreach (Transform inst in gameController.roomController.transform)
                {

                    if (inst.GetComponent<NPC>() != null)
                    {
                        if (inst.GetComponent<NPC>().hp > 0)
                        {
                            if (Mathf.Abs(inst.position.x - go.transform.position.x) < 0.27f)
                            {
                                inst.GetComponent<NPC>().TakeDamege(damage);
                            }
                        }
                    }

                }
                // Wrapping reuses the same shuffled order for every cycle.
                nowBombPosLineID += 1;
                if (nowBombPosLineID == bombPosLine.Length)
                {
                    nowBombPosLineID = 0;
                }
                // Both the shadow's scale tween and its lifetime last timeSpan, so it ends about
                // when its bomb lands.
                var shadow = NGUITools.AddChild(gameObject, shadowPrefab);
                shadow.transform.localPosition = bombPos[bombPosLine[nowBombPosLineID]].localPosition;
                shadow.GetComponent<TweenScale>().duration = timeSpan;
                shadow.GetComponent<DestroyAfterTime>().lifeTime = timeSpan;
            }
    }
}

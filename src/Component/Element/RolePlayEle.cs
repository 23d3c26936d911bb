/*
 * Drives a Spine character used as a role preview. Intial caches the SkeletonAnimation and its
 * animation state. SetRole swaps the skeleton data to one role's asset and places it, and
 * ChangeStyle switches between named clips tied to RoundyState values. Both end with
 * skeletonAnimation.Reset so the new data or clip takes effect. Update maps number keys to SetRole
 * and letter keys to ChangeStyle each frame, then advances the cached animation state by the frame
 * time, so Intial has to run before the first Update.
 */
using UnityEngine;
using Spine;
using Assets.Scripts.Data;
using Assets.Scripts.Util;


namespace Assets.Scripts.Component.Element
{
    public class RolePlayEle : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;
        /// <summary>
        /// Cached from skeletonAnimation.state in Intial; Update advances it by hand every frame
        /// and would throw a null reference if Intial had not run.
        /// </summary>
        private Spine.AnimationState animationState;

        /// <summary>
        /// Last state applied by ChangeStyle, used to avoid restarting a clip already playing.
        /// SetRole does not touch it, so after a role swap it can name a state whose clip is no
        /// longer showing, and asking for that state again returns without effect.
        /// </summary>
        public RoundyState CurrentState;
        public float Delay = 0f;
        protected void Start()
        {

        }

        /// <summary>
        /// Must run before SetRole, ChangeStyle or Update, since they all dereference
        /// skeletonAnimation or animationState.
        /// </summary>
        public void Intial()
        {
            skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            animationState = skeletonAnimation.state;
        }

        /// <summary>
        /// Picks the skeleton data asset for the role from Res.SkeletonDataAssets, with any
        /// unlisted role falling back to the Roundy data, then restarts on the clip named daiji.
        /// </summary>
        public void SetRole(RoleType roleType)
        {
            switch (roleType)
            {
                case RoleType.Reindeer:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["ReindeerData"];
                    break;
                case RoleType.Roundy:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["RoundyData"];
                    break;
                case RoleType.Hippo:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["HippoData"];
                    break;
                case RoleType.Zebra:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["ZebraData"];
                    break;
                case RoleType.Elephants:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["ElephantsData"];
                    break;
                case RoleType.Lion:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["LionData"];
                    break;
                default:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["RoundyData"];
                    break;
            }
            skeletonAnimation.AnimationName = "daiji";
            skeletonAnimation.Reset();
            // Position comes from the role's entry in RoleBatteryConfig.RolePosition, so a role
            // missing from that table throws here; the extra 20 units on x and the half scale are
            // applied on top for every role.
            transform.localPosition = RoleBatteryConfig.RolePosition[roleType];
            transform.localPosition += new Vector3(20.0f, 0, 0);
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }


        /// <summary>
        /// Each case sets time scale, looping and clip, then records the state; asking for the
        /// state already current returns before Reset, so the running clip is not restarted. An
        /// unlisted state falls to default, which changes nothing but still calls Reset.
        /// </summary>
        public void ChangeStyle(RoundyState state)
        {
            switch (state)
            {
                case RoundyState.Idle:
                    if (CurrentState != RoundyState.Idle)
                    {
                        skeletonAnimation.timeScale = 1f;
                        skeletonAnimation.loop = true;
                        skeletonAnimation.AnimationName = "daiji";
                        CurrentState = RoundyState.Idle;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case RoundyState.NervousThrow:
                    if (CurrentState != RoundyState.NervousThrow)
                    {
                        // The two throw clips play once at 2.5 times speed; idle and nervous loop
                        // at normal speed, and win and fail play once at normal speed.
                        skeletonAnimation.timeScale = 2.5f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "jingzhangpaoqiu";
                        CurrentState = RoundyState.NervousThrow;
                    }
                    else
                    {
                        return;
                    }
                    
                    break;
                case RoundyState.Nervous:
                    if (CurrentState != RoundyState.Nervous)
                    {
                        skeletonAnimation.timeScale = 1f;
                        skeletonAnimation.loop = true;
                        skeletonAnimation.AnimationName = "jinzhang";
                        CurrentState = RoundyState.Nervous;
                    }
                    else
                    {
                        return;
                    }
                    

                    break;
                case RoundyState.Throw:
                    if (CurrentState != RoundyState.Throw)
                    {
                        skeletonAnimation.timeScale = 2.5f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "paoqiu";
                        CurrentState = RoundyState.Throw;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case RoundyState.Win:
                    if (CurrentState != RoundyState.Win)
                    {
                        skeletonAnimation.timeScale = 1f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "shengli";
                        CurrentState = RoundyState.Win;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case RoundyState.Fail:
                    if (CurrentState != RoundyState.Fail)
                    {
                        skeletonAnimation.timeScale = 1f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "shibai";
                        CurrentState = RoundyState.Fail;
                    }
                    else
                    {
                        return;
                    }
                    
                    break;
                default:
                    break;
            }
            skeletonAnimation.Reset();
        }

        /// <summary>
        /// Keys 0 to 5 pick roles in the order Reindeer, Roundy, Hippo, Zebra, Elephants, Lion;
        /// keys Q, W, E, R, T, Y pick Idle, NervousThrow, Nervous, Throw, Win, Fail.
        /// </summary>
        protected void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                SetRole(RoleType.Reindeer);
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SetRole(RoleType.Roundy);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetRole(RoleType.Hippo);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetRole(RoleType.Zebra);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetRole(RoleType.Elephants);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SetRole(RoleType.Lion);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                ChangeStyle(RoundyState.Idle);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                ChangeStyle(RoundyState.NervousThrow);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                ChangeStyle(RoundyState.Nervous);
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                ChangeStyle(RoundyState.Throw);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                ChangeStyle(RoundyState.Win);
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                ChangeStyle(RoundyState.Fail);
            }

            animationState.Update(Time.deltaTime);
        }
    }

}

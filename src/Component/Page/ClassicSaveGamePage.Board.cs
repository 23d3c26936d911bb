/*
 * Builds and runs the bubble board for a partial game page. It parses a level's row string into
 * the ExsitBubble grid, slides the board and the shooter area into place, and then applies
 * disabled-obstacle settings and any pending extra shots. It also swaps the loaded bubble when a
 * prop is chosen, and picks the next shot's kind from the lowest visible rows. HandExsitBubble
 * must fill ExsitBubble before HandMove runs, because HandMoveComplete and the later helpers read
 * that grid. ExsitBubble is indexed [row][column], with null meaning an empty cell. Board
 * coordinates come from adding the gameObjContainer local y to each bubble's local y.
 */
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// 普通模式存档
    /// </summary>
    public partial class ClassicSaveGamePage : BaseGamePage
    {
        /// <summary>
        /// 道具使用
        /// </summary>
        protected void PropertyUsed(BubbleKind kind)
        {
            // Does nothing while the fire flag is set: no swap happens and no prop count changes.
            if (this.fire)  return;
            // Swaps only when a bubble is loaded and its kind differs from the requested one, so
            // picking the kind already loaded costs no prop.
            if (this.playerSprite != null && this.playerSprite.GetComponent<BubbleEle>().kind != kind)
            {
                // Destroy is deferred by Unity to the end of the frame, so the old bubble is
                // hidden first to stop it showing alongside its replacement.
                this.playerSprite.gameObject.SetActive(false);
                Destroy(this.playerSprite);

                playerSprite = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                BubbleEle bubble = playerSprite.GetComponent<BubbleEle>();
                // Grid coordinates of -1, -1 mark this bubble as the loaded shot rather than a
                // board cell.
                bubble.Initialize(-1, -1, kind, false, false, false);
                // Carries the current aim angle over to the new bubble so swapping does not reset
                // the aim.
                playerSprite.GetComponent<BubbleEle>().MoveAngle = angle;
                batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
                playerSprite.transform.localPosition = BubbleEle.curBublePosition;
                batteryPlayVEle.SetColor(kind);

                // Decrements the counter for the matching prop and refreshes its button. Kinds not
                // listed here change no count.
                switch (kind)
                {
                    case BubbleKind.Bomb:
                        this.bobmoNum--;
                        propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                        break;
                    case BubbleKind.Special:
                        this.baidaNum--;
                        propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                        break;
                    case BubbleKind.IronBall:
                        this.ironBallNum--;
                        propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
                        break;
                    case BubbleKind.ElectricEffect:
                        this.lightningNum--;
                        propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                        break;
                    case BubbleKind.SameRemove:
                        this.sameRemoveNum--;
                        propSameRemoveGo.GetComponent<PropBtnEle>().SetCount(sameRemoveNum);
                        break;
                }

                // The aim line is recoloured only while it is being drawn.
                // SetBubblesObstacleStatus recolours it again whenever it is switched on.
                if (isDrawLineOfSight)
                {
                    batteryPlayLineVEle.SetColor(kind);
                }

            }
           

        }
        /// <summary>
        /// 金币刷新
        /// </summary>
        void CoinRefresh()
        {
            // Only sets the money display's target from the player's current coin total. How the
            // label reaches that value is left to moneyEle.
            moneyEle.tarNumber = PlayerData.Instance.Coins;
        }

        protected override void OnPauseRelease(GameObject go)
        {
            base.OnPauseRelease(go);
        }

        /// <summary>
        /// 泡泡库初始化
        /// </summary>
        void HandExsitBubble()
        {
            // Allocates GRID_Y_SIZE rows of GRID_X_SIZE cells. Every cell starts null, and a cell
            // stays null unless the row string places a bubble there.
            ExsitBubble = new GameObject[GRID_Y_SIZE][];
            for (var i = 0; i < GRID_Y_SIZE; i++)
            {
                ExsitBubble[i] = new GameObject[GRID_X_SIZE];
            }

            // A daily challenge keeps the levelData it already holds. Otherwise the level is read
            // from the saved scene data by scene serial and level serial.
            if (!isDailyChallenge)
            {
                levelData = SaveSceneLevelData.Instance.LevelDataGet(CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            }
            // The shot budget comes from the level and is shown right away.
            // SetBubblesObstacleStatus may raise it later.
            RemainShootNum = levelData.EquipBubbleCount;

            remainShootNumEle.SetRemainShootNum(RemainShootNum, false);

            // Rows are separated by ';', and segment i becomes board row i. Within a row, most
            // cells are one character, but a "0" code takes two. Uppercase letters give plain
            // kinds, and lowercase letters give the same colours with the fourth Initialize flag
            // set. Any character not listed leaves the cell empty.
            string[] temp = levelData.Rows.Split(';');
            for (var i = 0; i < temp.Length; i++)
            {
                string str = temp[i];
                // An empty segment, such as the middle one in "YR;;GB", leaves that whole board
                // row empty.
                str = str == null ? string.Empty : str;
                // j is the column and k is the character position. The two move together except
                // after a "0" code, when k runs one ahead. For example, "Y0RB" gives column 0 Y
                // (k=0), column 1 the kind coded by "R" (k=2), and column 2 B (k=3). A non-empty
                // row is read for all GRID_X_SIZE columns, so it must supply that many cells.
                for (int j = 0, k = 0; j < GRID_X_SIZE; j++, k++)
                {
                    if (str != string.Empty)
                    {
                        switch (str.Substring(k, 1))
                        {
                            case "Y":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleYellow = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleYellow.Initialize(i, j, BubbleKind.Yellow, false, false, false);
                                break;
                            case "R":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleRed = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleRed.Initialize(i, j, BubbleKind.Red, false, false, false);
                                break;
                            case "B":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleBlue = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleBlue.Initialize(i, j, BubbleKind.Blue, false, false, false);
                                break;
                            case "G":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleGreen = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleGreen.Initialize(i, j, BubbleKind.Green, false, false, false);
                                break;
                            case "D":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleCyan = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleCyan.Initialize(i, j, BubbleKind.Dark, false, false, false);
                                break;
                            case "P":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubblePurple = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubblePurple.Initialize(i, j, BubbleKind.Purple, false, false, false);
                                break;
                            case "O":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleOrange = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleOrange.Initialize(i, j, BubbleKind.Orange, false, false, false);
                                break;
                            case "X":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleLightBlue = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleLightBlue.Initialize(i, j, BubbleKind.LightBlue, false, false, false);
                                break;
                            case "Z":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleLightRed = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleLightRed.Initialize(i, j, BubbleKind.LightRed, false, false, false);
                                break;
                            case "I":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleMoney = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleMoney.Initialize(i, j, BubbleKind.Money, false, false, false);
                                break;
                            case "A":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleSpecial = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleSpecial.Initialize(i, j, BubbleKind.Special, false, false, false);
                                break;
                            case "E":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleElectricEffect = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleElectricEffect.Initialize(i, j, BubbleKind.ElectricEffect, false, false, false);
                                break;
                            case "C":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var airBubble = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                airBubble.Initialize(i, j, BubbleKind.Air, false, false, false);
                                break;
                            case "W":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var wood = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                wood.Initialize(i, j, BubbleKind.Wood, false, false, false);
                                break;
                            case "S":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var ice = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                ice.Initialize(i, j, BubbleKind.Ice, false, false, false);
                                break;
                            case "y":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleYellowST = ExsitBubble[i][j].GetComponent<BubbleEle>();

                                bubbleYellowST.Initialize(i, j, BubbleKind.Yellow, true, false, false);
                                break;
                            case "r":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleRedST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleRedST.Initialize(i, j, BubbleKind.Red, true, false, false);
                                break;
                            case "b":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleBlueST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleBlueST.Initialize(i, j, BubbleKind.Blue, true, false, false);
                                break;
                            case "g":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleGreenST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleGreenST.Initialize(i, j, BubbleKind.Green, true, false, false);
                                break;
                            case "d":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleCyanST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleCyanST.Initialize(i, j, BubbleKind.Dark, true, false, false);
                                break;
                            case "p":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubblePurpleST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubblePurpleST.Initialize(i, j, BubbleKind.Purple, true, false, false);
                                break;
                            case "o":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleOrangeST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleOrangeST.Initialize(i, j, BubbleKind.Orange, true, false, false);
                                break;
                            case "x":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleLightBlueST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleLightBlueST.Initialize(i, j, BubbleKind.LightBlue, true, false, false);
                                break;
                            case "z":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleLightRedST = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleLightRedST.Initialize(i, j, BubbleKind.LightRed, true, false, false);
                                break;
                            case "T":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleStone = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleStone.Initialize(i, j, BubbleKind.Stone, false, false, false);
                                break;
                            case "J":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleSponge = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleSponge.Initialize(i, j, BubbleKind.Sponge, false, false, false);

                                // The first sponge on the board turns the water element on, unless
                                // water is disabled for this level. Later sponges find it already
                                // enabled.
                                if (!isWaterDisabled && !waterEle.IsEnable)
                                {
                                    waterEle.IsEnable = true;
                                    waterEle.gameObject.SetActive(true);
                                }

                                break;
                            case "F":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleAutoShoot = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                // Auto-shoot bubbles are the only ones created with the sixth
                                // Initialize flag set.
                                bubbleAutoShoot.Initialize(i, j, BubbleKind.AutoShoot, false, false, true);
                                // Each auto-shoot bubble is registered by its GameObject with a
                                // starting value of false.
                                autoShootPlaySoundDictionary.Add(ExsitBubble[i][j], false);
                                break;
                            case "H":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubbleToxicPlus = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubbleToxicPlus.Initialize(i, j, BubbleKind.ToxicPlus, false, false, false);
                                break;
                            case "V":
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubblePlusShootBubble = ExsitBubble[i][j].GetComponent<BubbleEle>();
                                bubblePlusShootBubble.Initialize(i, j, BubbleKind.PlusShootBubble, false, false, false);
                                break;
                            case "0":
                                // A "0" consumes the next character as well. That character is
                                // turned into a kind by BubbleKindHelper.GetKind, and the bubble
                                // is created with the fifth Initialize flag set.
                                k++;
                                ExsitBubble[i][j] = Instantiate(Res.GameObjects["Bubble"]) as GameObject;
                                var bubble1 = ExsitBubble[i][j].GetComponent<BubbleEle>();

                                bubble1.Initialize(i, j, BubbleKindHelper.GetKind(str.Substring(k, 1)), false, true, false);
                                break;
                        }
                        // Only filled cells are parented into the board container, named by row
                        // and column, and positioned.
                        if (ExsitBubble[i][j] != null)
                        {
                            gameObjContainer.gameObject.AddGo(ExsitBubble[i][j], "B_" + i + "_" + j);
                            // Cells are 44 units apart horizontally and 40 units apart downward,
                            // and odd rows are shifted right by 21 to make the staggered layout.
                            // For example, row 1, column 2 lands at (-176 + 88, -40) = (-88, -40),
                            // and row 0, column 0 lands at (-197, 0).
                            ExsitBubble[i][j].transform.localPosition = i % 2 == 0
                                ? new Vector2(-197f + j * 44, i * -40)
                                : new Vector2(-176 + j * 44, i * -40);
                        }
                    }
                }
            }

            // All four level-result flags are cleared once the board is built, so none carry over
            // from an earlier level.
            SaveGameConfig.LevelUp = false;
            SaveGameConfig.LevelComplete = false;
            SaveGameConfig.LevelPass = false;
            SaveGameConfig.LevelDataSave = false;
        }

        /// <summary>
        /// 当泡泡低于一定程度开始下移
        /// </summary>
        void HandMove()
        {
            // The container is reset first so that the comparison below always starts from the
            // same position.
            gameObjContainer.transform.localPosition = gameObjContainerIntialPosition;

            // This counts every ';' segment, including empty ones, so a trailing ';' adds one row
            // to the height.
            var rowNum = levelData.Rows.Split(';').Length;
            // Target y is -40 + (rows + InitRows) * 40 - 12. For example, 10 rows with InitRows 2
            // gives -40 + 480 - 12 = 428.
            gameObjContainerTarPosition = new Vector3(0, -40 + (rowNum + levelData.InitRows) * 40 - 12, 0);

            // The slide is animated only when the target is above the initial position. Otherwise
            // the else branch snaps everything into place.
            if (gameObjContainerTarPosition.y > gameObjContainerIntialPosition.y)
            {
                // With SetSpeedBased, 120 is a speed in units per second rather than a duration.
                // HandMoveComplete runs once the board reaches its target.
                gameObjContainer.transform.DOLocalMoveY(gameObjContainerTarPosition.y, 120).SetSpeedBased().OnComplete(
                    HandMoveComplete);

                // The role, battery and prop container are pushed down by the same distance the
                // board will rise. They then move back at the same speed, so all four arrive
                // together.
                roleGo.transform.localPosition = roleGoIntialPosition -
                                                 new Vector3(0,
                                                     gameObjContainerTarPosition.y - gameObjContainerIntialPosition.y,
                                                     0);
                roleGo.transform.DOLocalMoveY(roleGoIntialPosition.y, 120).SetSpeedBased();

                batteryAndBubbleGo.transform.localPosition = batteryAndBubbleGoIntialPosition -
                                                             new Vector3(0,
                                                                 gameObjContainerTarPosition.y -
                                                                 gameObjContainerIntialPosition.y, 0);
                batteryAndBubbleGo.transform.DOLocalMoveY(batteryAndBubbleGoIntialPosition.y, 120).SetSpeedBased();

                propContainerGo.transform.localPosition = propContainerGoIntialPosition -
                    new Vector3(0,
                                                                 gameObjContainerTarPosition.y -
                                                                 gameObjContainerIntialPosition.y, 0);
                propContainerGo.transform.DOLocalMoveY(propContainerGoIntialPosition.y, 120).SetSpeedBased();
            }
            else
            {
                // The no-animation branch places everything at once and calls HandMoveComplete
                // directly. Either branch therefore ends in exactly one call.
                gameObjContainer.transform.localPosition = gameObjContainerTarPosition;
                roleGo.transform.localPosition = roleGoIntialPosition;
                batteryAndBubbleGo.transform.localPosition = batteryAndBubbleGoIntialPosition;
                propContainerGo.transform.localPosition = propContainerGoIntialPosition;

                HandMoveComplete();
            }
        }

        void HandMoveComplete()
        {
            // The game is marked Playing before the obstacle settings and the falling check run.
            SaveGameConfig.gameState = GameState.Playing;

            SetBubblesObstacleStatus();

            CheckFallBobble();

            // Looks along the top row for the first bubble whose board y is above 460 and stops at
            // the first match. If none is found, newBubble is left unchanged.
            bool isFind = false;
            for (int j = 0; j < GRID_X_SIZE; j++)
            {
                if (ExsitBubble[0][j] != null)
                {
                    if (gameObjContainer.transform.localPosition.y + ExsitBubble[0][j].transform.localPosition.y > 460)
                    {
                        newBubble = ExsitBubble[0][j];
                        isFind = true;
                    }
                    if (isFind)
                        break;
                }
            }

            // newBubble holds the found bubble only while BrethEffects runs and is cleared
            // straight after.
            BrethEffects(6, 0.05f);
            newBubble = null;
        }

        /// <summary>
        /// Turns off obstacle behaviour on any bubble whose feature is disabled for this level:
        /// toxic, toxic-plus, auto-shoot or sponge. Bubbles of other kinds are left as they are.
        /// </summary>
        void SetBubblesObstacleStatus()
        {
            //更新泡泡
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        var bubbleTemp = ExsitBubble[i][j];
                        if ((isToxicDisabled && bubbleTemp.GetComponent<BubbleEle>().IsToxic)
                            || (isToxicPlusDisabled && bubbleTemp.GetComponent<BubbleEle>().kind == BubbleKind.ToxicPlus)
                            || (isAutoShootDisabled && bubbleTemp.GetComponent<BubbleEle>().kind == BubbleKind.AutoShoot)
                            || (isWaterDisabled && bubbleTemp.GetComponent<BubbleEle>().kind == BubbleKind.Sponge))
                        {
                            bubbleTemp.GetComponent<BubbleEle>().ObstacleEnabled = false;
                        }
                    }
                }
            }
            // This reverses the water switch-on made while parsing sponges, in case the level
            // disables water.
            if (isWaterDisabled && waterEle.IsEnable)
            {
                waterEle.IsEnable = false;
                waterEle.gameObject.SetActive(false);
            }

            //增加剩余发射子弹数
            if (this.propAddShootTotalBubble > 0)
            {
                // Pending extra shots from props are added once and then reset to zero, so a later
                // call cannot add them again. A "+N" popup appears at the battery.
                this.RemainShootNum += this.propAddShootTotalBubble;
                this.remainShootNumEle.SetRemainShootNum(this.RemainShootNum, false);
                var scoreEle =
                this.gameContainer.gameObject.AddGo( "AddShootNum").AddComponent<ScoreUpEle>();
                scoreEle.Initialize_AddShootNum("+" + this.propAddShootTotalBubble, batteryGo.transform.position, 30);
                scoreEle.numberLabel.fontSize = 26;
                this.propAddShootTotalBubble = 0;
            }

            //划线
            if (isDrawLineOfSight)
            {
                // The aim line's visibility follows isDrawLineOfSight on every call, and it is
                // tinted to match the loaded bubble when there is one.
                batteryPlayLineVGo.SetActive(true);

                if (playerSprite != null)
                {
                    batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                }
            }
            else
            {
                batteryPlayLineVGo.SetActive(false);
            }
        }

        /// <summary>
        /// 是否有海绵泡泡
        /// </summary>
        /// <returns></returns>
        public bool HasSponge(List<GameObject> ls)
        {
            // A null list counts as having no sponge. Otherwise this returns true as soon as any
            // element is a sponge.
            if (ls != null)
            {
                if (ls.FirstOrDefault(b => b.GetComponent<BubbleEle>().kind == BubbleKind.Sponge) != null)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 统计当前界面显示的球种类
        /// </summary>
        List<BubbleKind> CountBoardBubbles()
        {

            // li holds distinct kinds only, in the order they were first found.
            List<BubbleKind> li = new List<BubbleKind>();

            GameObject bubbleTemp;
            var nearBoard = false;

            int row = 0;
            // Scans from the bottom row upward. Only rows that contain at least one bubble count
            // toward the limit of six, so empty rows at the bottom are skipped over.
            for (var x = GRID_Y_SIZE - 1; x >= 0; x--)
            {

                var hasBubble = false;
                for (var y = 0; y < GRID_X_SIZE; y++)
                {
                    bubbleTemp = ExsitBubble[x][y];
                    if (bubbleTemp != null)
                    {
                        hasBubble = true;
                        // && binds tighter than ||, so a bubble is counted when its board y is at
                        // most 362, or below 400 while bubbleLyrNeedMove is set.
                        if (bubbleTemp.transform.localPosition.y + gameObjContainer.transform.localPosition.y <= 362
                            || bubbleTemp.transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400
                            && bubbleLyrNeedMove)
                        {
                            nearBoard = true;
                            // Props, obstacles and other special kinds are left out, so only
                            // colour kinds and Special can be collected.
                            if (
                                bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Air
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Money
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Ice
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Wood
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Bomb
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.ElectricEffect
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.IronBall
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Stone
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.Sponge
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.ToxicPlus
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.AutoShoot
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.SameRemove
                                && bubbleTemp.GetComponent<BubbleEle>().kind != BubbleKind.PlusShootBubble)
                            {
                                if (!li.Contains(bubbleTemp.GetComponent<BubbleEle>().kind))
                                {
                                    li.Add(bubbleTemp.GetComponent<BubbleEle>().kind);
                                }
                            }
                        }
                    }
                }
                if (hasBubble)
                    row++;
                // Once six rows holding bubbles have been scanned, the rows above are ignored.
                if (row >= 6)//超过6行取6
                    break;
            }

            // If bubbles are in range but none is a colour, Green is returned. If nothing is in
            // range at all, the list comes back empty.
            if (li.Count == 0 && nearBoard)
            {
                li.Add(BubbleKind.Green);
            }

            return li;
        }

        /// <summary>
        /// 获取当前发射球球种类
        /// </summary>
        /// <returns></returns>
        BubbleKind GetBubbleKind()
        {
            // Reads the distinct kinds near the bottom of the board. An empty list falls through
            // to the Green at the end.
            List<BubbleKind> li = CountBoardBubbles();
            if (li.Count != 0)
            {

                // With the bt4 battery, the percentage chance is BatteryEffectValue times
                // bt4GeneratePropScale, and it applies only while bt4GenerateCount is below 5. On
                // success the shot is Special or Bomb with equal odds. This method does not change
                // bt4GenerateCount.
                if (batteryType == BatteryType.bt4 && UnityEngine.Random.Range(0, 100) < RoleBatteryConfig.BatteryEffectValue[batteryType] * bt4GeneratePropScale && bt4GenerateCount < 5)
                {
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        return BubbleKind.Special;
                    }
                    else
                    {
                        return BubbleKind.Bomb;
                    }
                }

                // hasNext records whether the list holds any kind other than Special.
                bool hasNext = false;
                foreach (var bubbleKind in li)
                {
                    if (bubbleKind != BubbleKind.Special)
                    {
                        hasNext = true;
                        break;
                    }
                }
                if (!hasNext)
                {
                    // When only Special is in range, a colour is drawn once and cached in
                    // toHandKind. Later calls return the same kind while it stays non-Null, and
                    // nothing here clears it.
                    if (this.toHandKind == BubbleKind.Null)
                    {
                        // Random.Range with ints excludes the upper bound, so this yields 0 to 8.
                        // That gives nine colours with equal odds, with 8 falling to the default,
                        // Blue.
                        var tempRandom = UnityEngine.Random.Range(0, 9);
                        switch (tempRandom)
                        {
                            case 0:
                                this.toHandKind = BubbleKind.Green;
                                break;
                            case 1:
                                this.toHandKind = BubbleKind.Yellow;
                                break;
                            case 2:
                                this.toHandKind = BubbleKind.Red;
                                break;
                            case 3:
                                this.toHandKind = BubbleKind.LightBlue;
                                break;
                            case 4:
                                this.toHandKind = BubbleKind.LightRed;
                                break;
                            case 5:
                                this.toHandKind = BubbleKind.Orange;
                                break;
                            case 6:
                                this.toHandKind = BubbleKind.Purple;
                                break;
                            case 7:
                                this.toHandKind = BubbleKind.Dark;
                                break;
                            default:
                                this.toHandKind = BubbleKind.Blue;
                                break;
                        }
                    }
                    return this.toHandKind;
                }
                else
                {
                    BubbleKind index = BubbleKind.Null;
                    // Redraws until it gets a kind other than Null or Special. The check above
                    // makes sure the list holds some kind other than Special.
                    while (index == BubbleKind.Null || index == BubbleKind.Special)
                    {
                        index = li[UnityEngine.Random.Range(0, li.Count)];
                    }
                    return index;
                }
            }
            else
            {
                // An empty board range always yields Green.
                return BubbleKind.Green;
            }
        }
    }
}

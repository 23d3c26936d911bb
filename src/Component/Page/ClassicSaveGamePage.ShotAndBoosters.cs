/*
 * Sets up a classic "save" level and handles aiming, bubble swapping, shooting and in-game booster
 * purchases for it. IntialGame runs once per level: it picks backgrounds and music, applies role
 * perks, turns the boosters listed in SaveGameConfig.takePros into button counts and flags, builds
 * the swap labels and resets score data. The press, move and release handlers share the cursor
 * position, the fire flag, angle, lineCheckList and the swap labels, so press must come before
 * move and release for the labels and sight line to be current. Bought boosters go through the
 * same code-to-effect mapping in PropBuyComplete, and button slots are handed out by
 * PropPositionGet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
namespace Assets.Scripts.Component.Page
{
	public partial class ClassicSaveGamePage : BaseGamePage
	{
		public override void IntialGame ()
		{
			// The base setup runs first, so the sprites, fields and grid used below are already in
			// place.
			base.IntialGame();

            SaveGameConfig.Intial();
            SaveGameConfig.GameIntial();
            // Shoot type 1 fires by releasing the cursor in the play area, so the shoot button is
            // hidden; any other type shows it and fires through OnShoot.
            if(CommonSetting.Instance.ShootType==1)
            {
                shootBtnGo.gameObject.SetActive(false);

            }else
            {
                shootBtnGo.gameObject.SetActive(true);
            };
			if (sceneType == SceneType.Default)
			{
				int savemeIndex = 1;
				// Level serials cycle through four background sets of ten levels each. For
				// example, serial 57 gives (57 - 1) % 40 = 16, so set 2 ("SaveScene_2_1"). A
				// serial of 0 or below gives a negative remainder, no branch matches, and set 1 is
				// kept.
				int temp = (CurSceneLevelData.LevelSerial - 1) % 40;
				if (0 <= temp && temp <= 9)
				{
					savemeIndex = 1;
				}
				else if(10 <= temp && temp <= 19)
				{
					savemeIndex = 2;
				}
				else if(20 <= temp && temp <= 29)
				{
					savemeIndex = 3;
				}
				else if(30 <= temp && temp <= 39)
				{
					savemeIndex = 4;
				}
				
				// The "next" layers always take set 2; they are made transparent and hidden
				// further down.
				bgnext.sprite2D = Res.SpriteGet("Background","SaveScene_2_1");
				bg.sprite2D = Res.SpriteGet("Background","SaveScene_" + savemeIndex + "_1");
				bg_upnext.sprite2D = Res.SpriteGet("Background","SaveScene_2_2_T");
				bg_upnext_l.sprite2D = Res.SpriteGet("Background","SaveScene_2_2_L");
				bg_upnext_r.sprite2D = Res.SpriteGet("Background","SaveScene_2_2_R");
				bg_up.sprite2D = Res.SpriteGet("Background","SaveScene_" + savemeIndex + "_2_T");
				bg_up_l.sprite2D = Res.SpriteGet ("Background", "SaveScene_" + savemeIndex + "_2_L");
				bg_up_r.sprite2D = Res.SpriteGet ("Background", "SaveScene_" + savemeIndex + "_2_R");
				topLine2DSprite.sprite2D = Res.SpriteGet("Background", "SaveScene_" + savemeIndex + "_4");

				GameRoot.Instance.BgClipGame = Res.AudioClips["sr_background"];
			}else{
				// Non-default scenes build their sprite names from the enum's text, so each
				// SceneType value needs matching "Scene_<type>" background assets.
				bgnext.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);
				bg.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);
				bg_upnext.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_T");
				bg_upnext_l.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_L");
				bg_upnext_r.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_R");
				bg_up.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_T");
				bg_up_l.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_L");
				bg_up_r.sprite2D = Res.SpriteGet ("Background", "Scene_" + sceneType + "_border_R");
				topLine2DSprite.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_line");
				GameRoot.Instance.BgClipGame = Res.AudioClips["back_Christmas"];
			}

			bg.gameObject.SetActive(true);
			bg_up.gameObject.SetActive (true);
			bg_up_l.gameObject.SetActive(true);
			bg_up_r.gameObject.SetActive(true);
			// Only the current background layers stay visible; the "next" layers start fully
			// transparent and inactive.
			bgnext.alpha = 0;
			bg_upnext.alpha = 0;
			bg_upnext_l.alpha = 0;
			bg_upnext_r.alpha = 0;
			bgnext.gameObject.SetActive(false);
			bg_upnext.gameObject.SetActive (false);
			bg_upnext_l.gameObject.SetActive(false);
			bg_upnext_r.gameObject.SetActive(false);

			// Role perks are applied before the carried boosters, so a perk and a booster that set
			// the same flag simply combine; Roundy has no perk.
			switch(roleType)
            {
            case RoleType.Roundy:
                break;
            case RoleType.Hippo:
                isDrawLineOfSight = true;
                break;
            case RoleType.Zebra:
                is3BubbleSwap = true;
                break;
            case RoleType.Elephants:
                isDrawLineOfSight = true;
                is3BubbleSwap = true;
                break;
            case RoleType.Lion:
                isFirstSavemeFree = true;
                break;
            }

            // The first slot goes to the buy button and is removed from the list, so
            // PropPositionGet can never give that slot to a booster button.
            propBuyGo.transform.localPosition = propGoLocalPosition[0];
            propGoLocalPosition.RemoveAt(0);

            // Counts are reset before the takePros loop because it increments them, and a count of
            // 0 marks a button that has no slot yet.
            bobmoNum = 0;
            baidaNum = 0;
            ironBallNum = 0;
            lightningNum = 0;
            sameRemoveNum = 0;

            // Each entry is a booster code: 1, 3, 4, 5 and 7 add a usable button, 2 and 6 turn on
            // the sight line and three-bubble swap, 8 to 11 set disable flags, and 12 adds 5
            // shots. A repeated code adds to the count but keeps its first slot.
            for (int i = 0; i < SaveGameConfig.takePros.Count; i++)
            {
                var item = SaveGameConfig.takePros[i];

                switch (item)
                {
                    case 1:
                        if (bobmoNum == 0)
                        {
                            propBobmoGo.transform.localPosition = PropPositionGet();
                        }
                        bobmoNum++;
                        propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                        break;
                    case 2:
                        isDrawLineOfSight = true;
                        break;
                    case 3:
                        if (baidaNum == 0)
                        {
                            propBaidaGo.transform.localPosition = PropPositionGet();
                        }
                        baidaNum++;
                        propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                        break;
                    case 4:
                        if (lightningNum == 0)
                        {
                            propLightningGo.transform.localPosition = PropPositionGet();
                        }
                        lightningNum++;
                        propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                        break;
                    case 5:
                        if (ironBallNum == 0)
                        {
                            propIronBallGo.transform.localPosition = PropPositionGet();
                        }
                        ironBallNum++;
                        propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
                        break;
                    case 6:
                        is3BubbleSwap = true;
                        break;
                    case 7:
                        if (sameRemoveNum == 0)
                        {
                            propSameRemoveGo.transform.localPosition = PropPositionGet();
                        }
                        sameRemoveNum++;
                        propSameRemoveGo.GetComponent<PropBtnEle>().SetCount(sameRemoveNum);
                        break;
                    case 8:
                        isToxicDisabled = true;
                        break;
                    case 9:
                        isToxicPlusDisabled = true;
                        break;
                    case 10:
                        isAutoShootDisabled = true;
                        break;
                    case 11:
                        isWaterDisabled = true;
                        break;
                    case 12:
                        propAddShootTotalBubble += 5;
                        break;
                }
            }

            // The swap labels must be built after the swap flag is final. Every label sits at
            // (-63, -275) and starts hidden; OnPressed shows and colours them.
            if (is3BubbleSwap)
            {
                changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change3_1");
                ChangeEle changeCountEle1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
                changeCountEle1.Intial("change3_1");
                changeCountEle1.transform.localPosition = new Vector3(-63, -275);
                changeCountEle1.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change3_2");
                ChangeEle changeCountEle2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
                changeCountEle2.Intial("change3_2");
                changeCountEle2.transform.localPosition = new Vector3(-63, -275);
                changeCountEle2.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_2.gameObject.SetActive(false);
                changeBubbleLabel_3 = gameContainer.gameObject.AddGo("change3_3");
                ChangeEle changeCountEle3 = changeBubbleLabel_3.AddComponent<ChangeEle>();
                changeCountEle3.Intial("change3_3");
                changeCountEle3.transform.localPosition = new Vector3(-63, -275);
                changeCountEle3.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_3.gameObject.SetActive(false);
            }
            else
            {
                changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change2_1");
                ChangeEle changeCountEle1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
                changeCountEle1.Intial("change_1");
                changeCountEle1.transform.localPosition = new Vector3(-63, -275);
                changeCountEle1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change2_2");
                ChangeEle changeCountEle2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
                changeCountEle2.Intial("change_2");
                changeCountEle2.transform.localPosition = new Vector3(-63, -275);
                changeCountEle2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                changeBubbleLabel_2.gameObject.SetActive(false);
                changeBubbleLabel_3 = gameContainer.gameObject.AddGo("change3_3");
                ChangeEle changeCountEle3 = changeBubbleLabel_3.AddComponent<ChangeEle>();
                changeCountEle3.Intial("change3_3");
                changeCountEle3.transform.localPosition = new Vector3(-63, -275);
                changeCountEle3.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_3.gameObject.SetActive(false);
            }

            // The bubble count below reads ExsitBubble, so it must come after these calls.
            HandExsitBubble();
            HandMove();

			CurSceneLevelData.StarNum = 0;
			CurSceneLevelData.Score = 0;
			CurSceneLevelData.BonusScore = 0;
			CurSceneLevelData.IsNewRecord = false;
			CurSceneLevelData.GetCoin = 0;
			
			sceneLevelEle.SetNumber(CurSceneLevelData.LevelSerial);
			moneyEle.SetNumber(PlayerData.Instance.Coins);
			scoreEle.SetNumber(CurSceneLevelData.Score);

			// Money bubbles are left out of the count. For example, 30 other bubbles with a
			// starScoreScale of 2 give a totalBubbleScore of 30 * 100 * 2 = 6000.
			int exsitBubbleCount = 0;
			for(int i = 0; i < GRID_Y_SIZE; i++)
			{
				for(int j = 0; j < GRID_X_SIZE; j++)
				{
					if(ExsitBubble[i][j] != null &&
					   ExsitBubble[i][j].GetComponent<BubbleEle>().kind != BubbleKind.Money)
					{
						exsitBubbleCount ++;
					}
				}
			}
			totalBubbleScore = exsitBubbleCount*100*starScoreScale;

			if(batteryType == BatteryType.bt3)//TIP特殊泡泡站
			{
				currentKind = BubbleKind.Special;
			}
			else
			{
				currentKind = GetBubbleKind();
			}
			nextKind = GetBubbleKind();
			// Pi/2 aims straight up; OnMoved's rotation formula turns this into 0 degrees.
			angle = (float)(Math.PI / 2);
			if(CommonSetting.Instance.IsSound)
			{
				AudioSource.PlayClipAtPoint(Res.AudioClips["level_begin"], gameContainer.transform.position);
			}
		}



		protected override void OnPressed ()
		{
			// All input is ignored while willHitToxicPlusBubble is set.
			if (willHitToxicPlusBubble)
			{
				return;
			}
			if(!fire)
			{
				if (hasPlayedEffect)
				{
					return;
				}

				// The swap zone is the strip where cursor y is between -320 and -180 and x is
				// below -60. A press there shows labels coloured like the queued bubbles, and
				// OnReleased does the swap.
				if(cursorGo.transform.localPosition.y <= - 180)
				{
					if(cursorGo.transform.localPosition.y >= -320)
					{
						if(cursorGo.transform.localPosition.x < -60)
						{
							if (nextSprite != null)
							{
								changeBubbleLabel_1.GetComponent<ChangeEle> ().SetColor (nextSprite.GetComponent<BubbleEle> ().kind);
							}
							if (playerSprite != null)
							{
								changeBubbleLabel_2.GetComponent<ChangeEle> ().SetColor (playerSprite.GetComponent<BubbleEle> ().kind);
							}
							changeBubbleLabel_1.gameObject.SetActive(true);
							changeBubbleLabel_2.gameObject.SetActive(true);
							if(is3BubbleSwap && changeBubbleLabel_3 != null)
							{
								if (thirdSprite != null)
								{
									changeBubbleLabel_3.GetComponent<ChangeEle> ().SetColor (thirdSprite.GetComponent<BubbleEle> ().kind);
								}
								changeBubbleLabel_3.gameObject.SetActive(true);
							}
						}
					}
				}

				// The sight-line candidates are rebuilt on each press while not firing. Only
				// bubbles whose local y plus the container offset is below 400 are kept, scanned
				// from the last row back to row 0. OnMoved passes this list to the sight-line
				// element.
				if (isDrawLineOfSight)
				{
					lineCheckList.Clear();
					for(int i = GRID_Y_SIZE-1; i >= 0; i--)
					{
						for(int j = 0; j < GRID_X_SIZE; j++)
						{
							if(ExsitBubble[i][j] != null)
							{
								if(ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400)
								{
									lineCheckList.Add(ExsitBubble[i][j]);
								}
							}
						}
					}
				}
			}
		}

		protected override void OnMoved ()
		{
			if (willHitToxicPlusBubble)
			{
				return;
			}
			// Aiming needs both the cursor and the current bubble; without them the angle cannot
			// be computed.
			if(cursorGo == null || playerSprite == null)
			{
				return;
			}
			if(CommonSetting.Instance.ShootType == 1)
			{
				// Cursor positions below -190 are ignored, so dragging near the swap zone does not
				// turn the launcher.
				if(cursorGo.transform.localPosition.y < -190)return;
			}
			else
			{
				if(cursorGo.transform.localPosition.y < -190)return;
			}


			// The angle is taken from the cursor's offset from the current bubble. Acos of dx / r
			// gives 0 to pi: the cursor straight above gives pi/2, and a cursor up and to the
			// right at 45 degrees gives pi/4. The case where the cursor is on the bubble is set to
			// 0 to avoid dividing by zero.
			float distanceRadius = Mathf.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) 
			                                  + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
			if(distanceRadius <= 0)
			{
				angle = 0;
			}
			else
			{
				angle = Mathf.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / distanceRadius);
			}
			// Radians are turned into a rotation measured from vertical. For example, angle pi/4
			// gives (pi/4 - pi/2) * 180 / pi = -45 degrees.
			batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle((angle - Math.PI/2) * 180 / Math.PI));
			if(isDrawLineOfSight)
			{
				batteryPlayLineVEle.Set(angle,lineCheckList,gameObjContainer.transform.localPosition.y);
			}
		}

		protected override void OnReleased ()
		{
			if (willHitToxicPlusBubble)
			{
				return;
			}
			if (isDoingAutoShoot)
			{
				return;
			}
			// The labels shown by OnPressed are hidden on every release, before the fire checks,
			// so they never stay on screen.
			if(changeBubbleLabel_1.gameObject.activeSelf)
			{
				changeBubbleLabel_1.gameObject.SetActive(false);
				changeBubbleLabel_2.gameObject.SetActive(false);
				if(is3BubbleSwap && changeBubbleLabel_2 != null)
				{
					changeBubbleLabel_3.gameObject.SetActive(false);
				}
			}
			if(!fire)
			{
				if (hasPlayedEffect || isFireForbiddenByRole)
				{
					return;
				}
			
				//****************切换泡泡颜色
				if(cursorGo.transform.localPosition.y <= - 180)
				{
					if(cursorGo.transform.localPosition.y >= -320)
					{
						if(cursorGo.transform.localPosition.x < -60)
						{
							if(playerSprite != null)
							{
								// Kinds are saved before the bubble objects are destroyed, then
								// new bubbles are made with the kinds rotated. With two bubbles,
								// current and next trade kinds. With three (current Red, next
								// Blue, third Green), the result is current Blue, next Green,
								// third Red.
								BubbleKind_1 = playerSprite.GetComponent<BubbleEle>().kind;
								BubbleKind_2 = nextSprite.GetComponent<BubbleEle>().kind;
								playerSprite.gameObject.SetActive(false);
								UnityEngine.Object.Destroy(playerSprite);
								nextSprite.gameObject.SetActive(false);
								UnityEngine.Object.Destroy(nextSprite);
								if(is3BubbleSwap && thirdSprite != null)
								{
									BubbleKind_3 = thirdSprite.GetComponent<BubbleEle>().kind;
									thirdSprite.gameObject.SetActive(false);
									UnityEngine.Object.Destroy(thirdSprite);
								}
								//*****产生泡泡
								if(!is3BubbleSwap)
								{
									playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									BubbleEle bubbleEle = playerSprite.GetComponent<BubbleEle>();
									bubbleEle.Initialize(-1,-1,BubbleKind_2,false);
									batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
									playerSprite.transform.localPosition = BubbleEle.curBublePosition;
									
									//*****产生泡泡
									nextSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									BubbleEle bubbleEle2 = nextSprite.GetComponent<BubbleEle>();
									bubbleEle2.Initialize(-1,-1,BubbleKind_1,false);
									batteryAndBubbleGo.AddGo(nextSprite, "Bubble_Sec");
									nextSprite.transform.localPosition = BubbleEle.secBublePosition;
								}else
								{
									playerSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									BubbleEle bubbleEle1 = playerSprite.GetComponent<BubbleEle>();
									bubbleEle1.Initialize(-1,-1,BubbleKind_2,false);
									batteryAndBubbleGo.gameObject.AddGo(playerSprite, "Bubble_Cur");
									playerSprite.transform.localPosition = BubbleEle.curBublePosition;
									
									nextSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									BubbleEle bubbleEle2 = nextSprite.GetComponent<BubbleEle>();
									bubbleEle2.Initialize(-1,-1,BubbleKind_3,false);
									batteryAndBubbleGo.AddGo(nextSprite, "Bubble_Sec");
									nextSprite.transform.localPosition = BubbleEle.secBublePosition;
									
									thirdSprite = (GameObject)UnityEngine.Object.Instantiate(Res.GameObjects["Bubble"]);
									BubbleEle bubbleEle3 = thirdSprite.GetComponent<BubbleEle>();
									bubbleEle3.Initialize(-1,-1,BubbleKind_1,false);
									batteryAndBubbleGo.AddGo(thirdSprite, "Bubble_Thi");
									thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
								}
								// The launcher and the sight line take the new current bubble's
								// colour so they match what will be fired.
								batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
								if(isDrawLineOfSight)
								{
									batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
								}
								if(CommonSetting.Instance.IsSound)
								{
									AudioSource.PlayClipAtPoint(Res.AudioClips["change_bubble"], gameContainer.transform.position);
								}
							}
							return;
						}
					}
				}
			
				//*****射击
				if(CommonSetting.Instance.ShootType == 1)
				{
					// Under shoot type 1, releasing with cursor y between -180 and 345 fires along
					// the angle from the release point. Setting fire and needAutoShoot hands the
					// shot to the game loop.
					if(cursorGo.transform.localPosition.y >= -180 && 
					                                cursorGo.transform.localPosition.y <= 345 && 
					                                playerSprite != null)
					{
						float distanceRadius = Mathf.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) * (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) 
						                                  + (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) * (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
						if(distanceRadius <= 0)
						{
							angle = 0;
						}
						else
						{
							angle = Mathf.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / distanceRadius);
						}
						batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle((angle - Math.PI/2) * 180 / Math.PI));
						fire = true;
						needAutoShoot = true;
						
						if(CommonSetting.Instance.IsSound)
						{
							AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
						}
						
						// Each shot costs 100 points, with the score kept at zero or above. For
						// example, a score of 50 becomes -50 and is set to 0.
						CurSceneLevelData.Score -= 100;
						if(CurSceneLevelData.Score <= 0)
						{
							CurSceneLevelData.Score = 0;
						}
						
						shootNum ++;
						// The remaining-shot display is updated right away, with false passed as
						// the second argument.
						RemainShootNum = RemainShootNum - 1;
						remainShootNumEle.SetRemainShootNum(RemainShootNum,false);
					}
				}
			}            
		}

		/// <summary>
		/// Fires along the angle already set by OnMoved, because no angle is computed here. It has
		/// the same guards, score cost and shot counting as the release shot in OnReleased.
		/// </summary>
		protected void OnShoot()
    	{
			if(willHitToxicPlusBubble)
			{
				return;
			}
			if(isDoingAutoShoot)
			{
				return;
			}
			if(!fire)
			{
				if(hasPlayedEffect || isFireForbiddenByRole)
				{
					return;
				}
			
				if(playerSprite != null)
				{
					fire = true;
					needAutoShoot = true;
					
					if(CommonSetting.Instance.IsSound)
					{
						AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"], gameContainer.transform.position);
					}
					
					CurSceneLevelData.Score -= 100;
					if(CurSceneLevelData.Score <= 0)
					{
						CurSceneLevelData.Score = 0;
					}
					
					shootNum ++;
					RemainShootNum = RemainShootNum - 1;
					remainShootNumEle.SetRemainShootNum(RemainShootNum,false);
				}
			}   
		}

		/// <summary>
		/// Builds the list of booster codes that the purchase popup offers. Inserting at 0 puts
		/// later inserts in front, and Add puts entries at the end. With every condition true the
		/// list is 12, 9, 8, 11, 10, 7, 1, 2, 3, 4, 5, 6.
		/// </summary>
		protected void PropBuy(GameObject go)
        {
			List<int> buyPropIndexList = new List<int>();

			buyPropIndexList.Insert(0, 7);
			// A disable booster is only offered when the level has that kind of bubble and the
			// booster is not already active.
			if(SaveGameConfig.HasKind(levelData,BubbleKind.AutoShoot) && !this.isAutoShootDisabled)
			{
				buyPropIndexList.Insert(0, 10);
			}
			if(SaveGameConfig.HasKind(levelData,BubbleKind.Sponge) && !this.isWaterDisabled)
			{
				buyPropIndexList.Insert(0, 11);
			}
			if(SaveGameConfig.HasToxic(levelData) && !this.isToxicDisabled)
			{
				buyPropIndexList.Insert(0, 8);
			}
			if(SaveGameConfig.HasKind(levelData,BubbleKind.ToxicPlus) && !this.isToxicPlusDisabled)
			{
				buyPropIndexList.Insert(0, 9);
			}
			buyPropIndexList.Insert(0, 12);


			buyPropIndexList.Add(1);
			// The sight line and three-bubble swap are only offered when neither a role perk nor
			// an earlier booster has already turned them on.
			if(!this.isDrawLineOfSight)
			{
				buyPropIndexList.Add(2);
			}

			buyPropIndexList.Add(3);
			buyPropIndexList.Add(4);
			buyPropIndexList.Add(5);
			if(!this.is3BubbleSwap)
			{
				buyPropIndexList.Add(6);
			}
            BuyPropInGamePop.Instance.Show(true);
            // The callbacks are assigned before Intial, so the popup can refresh coins and report
            // a purchase back through PropBuyComplete.
            BuyPropInGamePop.Instance.CoinRefreshAction = CoinRefresh;
            BuyPropInGamePop.Instance.PropBuyAction = PropBuyComplete;
			BuyPropInGamePop.Instance.Intial(buyPropIndexList);
		}

		
		/// <summary>
		/// inPropIndex is a booster code from 1 to 12, used 1-based into the GameConfig arrays. One
		/// purchase applies the code takeCount times; for example, code 3 with a count of 2 adds 2
		/// to baidaNum and places its button only if it had none.
		/// </summary>
		private void PropBuyComplete(int inPropIndex)
		{
			// Sets this component's enabled flag back to true, which lets Unity call its update
			// callbacks again.
			enabled = true;
			
			int takePrice = GameConfig.proTakePriceInGame[inPropIndex-1];
			
			int takeCount = GameConfig.proTakeCountInGame[inPropIndex-1];
			
			List<int> tempList = new List<int>();
			for(int i = 0; i < takeCount ; i++)
			{
				tempList.Add(inPropIndex);
			}
			
			for (int i = 0; i < tempList.Count; i++)
			{
				var item = tempList[i];
				// This is the same code-to-effect mapping as in IntialGame's takePros loop; a
				// change to one should be made in both.
				switch (item)
				{
					case 1:
						if (bobmoNum == 0)
						{
							propBobmoGo.transform.localPosition = PropPositionGet();
						}
						bobmoNum++;
						propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
						break;
					case 2:
						
						isDrawLineOfSight = true;
						break;
					case 3:
						if (baidaNum == 0)
						{
							propBaidaGo.transform.localPosition = PropPositionGet();
						}
						baidaNum++;
						propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
						break;
					case 4:
						if (lightningNum == 0)
						{
							propLightningGo.transform.localPosition = PropPositionGet();
						}
						lightningNum++;
						propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
						break;
					case 5:
						if (ironBallNum == 0)
						{
							propIronBallGo.transform.localPosition = PropPositionGet();
						}
						ironBallNum++;
						propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
						break;
					case 6:
						is3BubbleSwap = true;
						break;
					case 7:
						if (sameRemoveNum == 0)
						{
							propSameRemoveGo.transform.localPosition = PropPositionGet();
						}
						sameRemoveNum++;
						propSameRemoveGo.GetComponent<PropBtnEle>().SetCount(sameRemoveNum);
						break;
					case 8:
						isToxicDisabled = true;
						break;
					case 9:
						isToxicPlusDisabled = true;
						break;
					case 10:
						isAutoShootDisabled = true;
						break;
					case 11:
						isWaterDisabled = true;
						break;
					case 12:
						propAddShootTotalBubble += 5;
						break;
				}
			}

            // Runs after the flags are updated, so it sees any disable boosters just bought.
            SetBubblesObstacleStatus();
		}
		
		/// <summary>
		/// Returns the first remaining slot that none of the five booster buttons is using, checked
		/// against their current positions. When every slot is taken, the last slot checked is
		/// returned. When the list is empty, the result is propGoLocalPosition_1 shifted 40 to the
		/// right.
		/// </summary>
		private Vector3 PropPositionGet()
		{
			Vector3 tempPos = propGoLocalPosition_1 + new Vector3(40,0,0);
			for(int i = 0; i < propGoLocalPosition.Count; i++)
			{
				tempPos = propGoLocalPosition[i];
				if(bobmoNum >= 0 && propBobmoGo.transform.localPosition == tempPos)
				{
					continue;
				}
				if(baidaNum >= 0 && propBaidaGo.transform.localPosition == tempPos)
				{
					continue;
				}
				if(ironBallNum >= 0 && propIronBallGo.transform.localPosition == tempPos)
				{
					continue;
				}
				if(lightningNum >= 0 && propLightningGo.transform.localPosition == tempPos)
				{
					continue;
				}
				if(sameRemoveNum >= 0 && propSameRemoveGo.transform.localPosition == tempPos)
				{
					continue;
				}
				return tempPos;
			}
			return tempPos;
		}
		
		/// <summary>
		/// Each button handler passes the bubble kind for its booster to PropertyUsed: bomb, the
		/// Special kind for baida, iron ball, the electric effect for lightning, and same-remove.
		/// </summary>
		protected void BombUsed()
		{
			PropertyUsed(BubbleKind.Bomb);
		}
		
		protected void BaidaUsed()
		{
			PropertyUsed(BubbleKind.Special);
		}
		
		protected void IronBallUsed()
		{
			PropertyUsed(BubbleKind.IronBall);
		}
		
		protected void LightningUsed()
		{
			PropertyUsed(BubbleKind.ElectricEffect);
		}

		protected void SameRemoveUsed()
		{
			PropertyUsed (BubbleKind.SameRemove);
		}
	}
}

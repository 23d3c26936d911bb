/*
 * Shows the player's launcher as two overlapping sprites, a back one at depth 10 and a front one
 * at depth 30. Intial moves the object 300 units below its parent and creates both sprites with
 * bt1 art. SetBattery swaps in the art for a given type and nudges it sideways. Call Intial before
 * SetBattery, because SetBattery writes to the sprites Intial creates.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
	public class BatteryPlayEle : MonoBehaviour
    {
        private UI2DSprite batteryBack;
        private UI2DSprite batteryFront;

        protected void Start()
        {
        }

        public void Intial()
        {
            gameObject.transform.localPosition = new Vector3(0, -300);

            batteryBack = gameObject.AddUISprite("batteryBack", "BatteryAndRole", "bow_bt1_1",10, new Vector2(2,0), false);
            batteryFront = gameObject.AddUISprite("batteryFront", "BatteryAndRole", "bow_bt1_2", 30, new Vector2(2, 0), false);
        }

        public void SetBattery(BatteryType batteryType)
        {
            // Sprite names are built from the enum name, so bt3 loads "bow_bt3_1" and "bow_bt3_2".
            batteryBack.sprite2D = Res.SpriteGet("BatteryAndRole", "bow_" + batteryType.ToString() + "_1");
            batteryFront.sprite2D = Res.SpriteGet("BatteryAndRole", "bow_" + batteryType.ToString() + "_2");
            // Each listed type gets a small horizontal offset, for example -3 for bt5. Any other
            // type keeps whatever offset was set before.
            switch (batteryType)
            {
                case BatteryType.bt1:
                    batteryBack.gameObject.transform.localPosition = new Vector3(2, 0, 0);
                    batteryFront.gameObject.transform.localPosition = new Vector3(2, 0, 0);
                    break;
                case BatteryType.bt2:
                    batteryBack.gameObject.transform.localPosition = new Vector3(-1, 0, 0);
                    batteryFront.gameObject.transform.localPosition = new Vector3(-1, 0, 0);
                    break;
                case BatteryType.bt3:
                    batteryBack.gameObject.transform.localPosition = new Vector3(-1, 0, 0);
                    batteryFront.gameObject.transform.localPosition = new Vector3(-1, 0, 0);
                    break;
                case BatteryType.bt4:
                    batteryBack.gameObject.transform.localPosition = new Vector3(-2, 0, 0);
                    batteryFront.gameObject.transform.localPosition = new Vector3(-2, 0, 0);
                    break;
                case BatteryType.bt5:
                    batteryBack.gameObject.transform.localPosition = new Vector3(-3, 0, 0);
                    batteryFront.gameObject.transform.localPosition = new Vector3(-3, 0, 0);
                    break;

            }

        }

        protected void Update()
        {

        }
    }
}

/*
 * Draws a number of up to three digits on a transform by giving digit sprites to its children
 * num1, num2 and num3 and hiding the children it does not need. The three sprite sets load from
 * Resources when the object is built, and setNum chooses one by type.
 */
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 给游戏物体加数字
    /// </summary>
    public class AddNumToObject
    {
        public Sprite[] numSprites;
        public Sprite[] piaoziNum1;
        public Sprite[] piaoziNum2;


        public AddNumToObject()
        {
            inital();
        }

        /// <summary>
        /// LoadAll replaces the 10-slot arrays made just above, so each field holds whatever
        /// sprites its path contains; setNum uses element i as digit i.
        /// </summary>
        public void inital()
        {

            numSprites = new Sprite[10];
            piaoziNum1 = new Sprite[10];
            piaoziNum2 = new Sprite[10];
            numSprites = Resources.LoadAll<Sprite>("NumTexture/fruitfont");
            piaoziNum1 = Resources.LoadAll<Sprite>("NumTexture/piaozifont1");
            piaoziNum2 = Resources.LoadAll<Sprite>("NumTexture/piaozifont2");
        }
        /// <summary>
        /// 给游戏物体加数字
        /// </summary>
        /// <param name="gameObject">父物体</param>
        /// <param name="num">数值</param>
        /// <param name="type">数字类型</param>
        public void setNum(Transform gameObject, int num, int type)
        {
            // Any type other than 0, 1 or 2 falls back to numSprites.
            Sprite[] teSprites = new Sprite[10];
            teSprites = numSprites;
            if (type == 0)
            {
                teSprites = numSprites;
            }
            else if (type == 1)
            {
                teSprites = piaoziNum1;
            }
            else if (type == 2)
            {
                teSprites = piaoziNum2;
            }
            // Zero and negative values both show a single 0.
            if (num <= 0)
            {
                gameObject.FindChild("num1").GetComponent<SpriteRenderer>().sprite = teSprites[0];
                gameObject.FindChild("num1").gameObject.SetActive(true);
                gameObject.FindChild("num2").gameObject.SetActive(false);
                gameObject.FindChild("num3").gameObject.SetActive(false);
            }
            else if (num <= 9)
            {
                gameObject.FindChild("num1").GetComponent<SpriteRenderer>().sprite = teSprites[num];


                gameObject.FindChild("num1").gameObject.SetActive(true);
                gameObject.FindChild("num2").gameObject.SetActive(false);
                gameObject.FindChild("num3").gameObject.SetActive(false);
            }
            else if (num <= 99)
            {
                // Digits fill left to right from num1: 47 shows sprites 4 and 7, with num3 hidden.
                gameObject.FindChild("num1").GetComponent<SpriteRenderer>().sprite = teSprites[num / 10];
                gameObject.FindChild("num2").GetComponent<SpriteRenderer>().sprite = teSprites[num % 10];

                gameObject.FindChild("num1").gameObject.SetActive(true);
                gameObject.FindChild("num2").gameObject.SetActive(true);
                gameObject.FindChild("num3").gameObject.SetActive(false);
            }
            else if (num <= 999)
            {
                // 305 becomes 305/100 = 3, (305/10)%10 = 0 and 305%10 = 5. Values above 999 match
                // no branch and leave the children as they were.
                gameObject.FindChild("num1").GetComponent<SpriteRenderer>().sprite = teSprites[num / 100];
                gameObject.FindChild("num2").GetComponent<SpriteRenderer>().sprite = teSprites[(num / 10) % 10];
                gameObject.FindChild("num3").GetComponent<SpriteRenderer>().sprite = teSprites[num % 10];

                gameObject.FindChild("num1").gameObject.SetActive(true);
                gameObject.FindChild("num2").gameObject.SetActive(true);
                gameObject.FindChild("num3").gameObject.SetActive(true);
            }
        }
    }
}

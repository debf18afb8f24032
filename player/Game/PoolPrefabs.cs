// The board's pool prefabs (Resources "Prefabs/Pool/NAME"), built as the game's prefabs would load:
// pieces (SpriteRenderer, BoxCollider2D the size of a cell, TouchItem), obstacles, covers, the swamp,
// edge bars, markers and effects. XiaochuControler.addPreObjectToPool loads and registers them.
using Assets.Scripts.Xiaochu;
using UnityEngine;

namespace XiaochuPlayer
{
    public static class PoolPrefabs
    {
        public const string Folder = "Prefabs/Pool";
        // A board cell (XiaochuControler.slotWidth, slotHeight).
        public const float CellWidth = 0.8f, CellHeight = 0.73f;

        public static void Register()
        {
            Host.RegisterPrefabFolder(Folder, Build);
            // The digit fonts AddNumToObject loads (basket counts, floating scores), digits 0..9.
            string[] digits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            Host.RegisterSprites("NumTexture/fruitfont", digits);
            Host.RegisterSprites("NumTexture/piaozifont1", digits);
            Host.RegisterSprites("NumTexture/piaozifont2", digits);
        }

        // Piece kinds, and the skill names a skill piece's prefab adds ("leafhengxiao").
        static readonly string[] PieceKinds = { "flower", "leaf", "waterDrop", "stawberry", "mush", "demo", "bomb", "present" };
        static readonly string[] Skills = { "", "hengxiao", "zhongxiao", "kuoshan", "shizi" };
        // Tints of the five plain kinds: recordColor reads them for the gift particles.
        static readonly Color[] Tints =
        {
            new Color(1f, 0.6f, 0.8f), new Color(0.4f, 0.8f, 0.3f), new Color(0.3f, 0.6f, 1f),
            new Color(1f, 0.3f, 0.3f), new Color(0.8f, 0.6f, 0.3f)
        };

        static GameObject Build(string name)
        {
            for (int k = 0; k < PieceKinds.Length; k++)
            {
                foreach (string skill in Skills)
                {
                    if (name == PieceKinds[k] + skill)
                        return Piece(name, k < Tints.Length ? Tints[k] : Color.white);
                }
            }
            switch (name)
            {
                case "fruitBsket":
                case "piaozi":
                    return WithNumber(name);
                case "XiaochuBiaoji":
                case "XiaochuVanish":
                    GameObject particle = new GameObject(name);
                    particle.AddComponent<ParticleSystem>();
                    return particle;
            }
            // Obstacles (caodui, muxiang, mutong, guodongguai, guolao), covers (maoqiu, bingzhao,
            // zhizhuwang), zaoze, bars (shuzhishu, tielanganshu), expCircle, the line (pointLine,
            // pointAni) and the effects: a sprite.
            return Sprite(name);
        }

        static GameObject Sprite(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<SpriteRenderer>().sprite = Host.Sprite(name);
            return go;
        }

        static GameObject Piece(string name, Color tint)
        {
            GameObject piece = Sprite(name);
            SpriteRenderer sr = piece.GetComponent<SpriteRenderer>();
            sr.color = tint;
            piece.AddComponent<BoxCollider2D>().size = new Vector2(CellWidth, CellHeight);
            TouchItem touch = piece.AddComponent<TouchItem>();
            touch.unchosed = sr.sprite;
            touch.chosed = Host.Sprite(name + "_chosed");
            return piece;
        }

        // The fruit basket's count and the floating score (piaozi) show on num1..num3 (AddNumToObject.setNum).
        static GameObject WithNumber(string name)
        {
            GameObject go = Sprite(name);
            for (int i = 1; i <= 3; i++) Sprite("num" + i).transform.SetParent(go.transform, false);
            return go;
        }
    }
}

// Script to spawn NPC characters for Old School RPG sample scene.


using UnityEngine;


namespace TMPro.Examples
{
    /// <summary>
    /// In Start it spawns NumberOfNPC objects showing a yellow "@" at size 96. It uses either
    /// TextMesh Pro or the built-in TextMesh, depending on SpawnType.
    /// </summary>
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// A value of 0 selects TextMeshPro. Any other value selects TextMesh, which then needs
        /// TheFont assigned.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            // Every object is placed at the world origin, so all of them overlap in one spot.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Text Mesh Pro Implementation
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();

                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                // TextMesh Implementation
                else
                {
                    GameObject textGameObject = new GameObject();

                    textGameObject.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = textGameObject.AddComponent<TextMesh>();

                    // The renderer is given the font's material so the glyphs are drawn from that
                    // font's texture, matching the font assigned next.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                    
                }
            }
        }
    }
}

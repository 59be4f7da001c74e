/*
 * Fades out and destroys its object after LifeTime. Start collects each renderer's materials and
 * builds transparent copies. When less than 5 remains, the renderers are switched to the copies
 * once and their alpha falls every step until the object is destroyed. LifeTime drops by 0.1 per
 * fixed step, so 15 lasts about 150 steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimedDestructor : MonoBehaviour {
    public float LifeTime = 15;

    private bool opaque = false;

    /// <summary>
    /// Materials and OpaqueMaterials are parallel lists: entry i of each refers to the same
    /// renderer, and SetOpaque depends on this.
    /// </summary>
    private List<MaterialContainer> Materials = new List<MaterialContainer>();
    private List<MaterialContainer> OpaqueMaterials = new List<MaterialContainer>();

    // Класс контейнера материалов
    public class MaterialContainer
    {
        public Renderer renderer;
        public Material[] materials;
    }

	// Use this for initialization
	void Start () {
        FindMaterials(this.transform);

        foreach (MaterialContainer m in Materials)
        {
            MaterialContainer mc = new MaterialContainer();
            mc.renderer = m.renderer;
            mc.materials = new Material[m.materials.Length];
            OpaqueMaterials.Add(mc);
            
            for (int i = 0; i < m.materials.Length; i++) {
                // Copies are edited so that the renderer keeps using its own materials until
                // SetOpaque. These settings put the Standard shader into its Fade blend mode in
                // the transparent render queue.
                Material mm = new Material(m.materials[i]);

                mm.SetFloat("_Mode", 2); 
                mm.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                mm.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                mm.DisableKeyword("_ALPHATEST_ON");
                mm.EnableKeyword("_ALPHABLEND_ON");
                mm.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                mm.SetInt("_ZWrite", 0);
                mm.renderQueue = 3000;

                mc.materials[i] = mm;
            }
        }
	}
	
	void FixedUpdate () 
    {
        if (LifeTime > 0)
        {
            LifeTime-=0.1f;

            if (LifeTime < 5.0f)
            {
                // The renderers are switched to the transparent copies only on the first step
                // below 5.
                if (!opaque)
                {
                    opaque = true;
                    SetOpaque();
                }

                foreach (MaterialContainer m in OpaqueMaterials)
                {
                    foreach (Material mm in m.materials)
                    {
                        Color c = mm.color;
                        // Alpha is 0.2 × LifeTime: 5 gives 1.0, 2.5 gives 0.5 and it nears 0 at
                        // the end.
                        mm.color = new Color(c.r, c.g, c.b ,0.2f*LifeTime);
                    }
                }
            }
            
        }
        else
        {
            Destroy(this.gameObject);
        }
	}

    // Добавить все рендеры и материалы этого префаба
    private void FindMaterials(Transform parent)
    {
        // Collects renderers on this transform and on its descendants through recursion.
        Renderer[] rs = parent.GetComponents<Renderer>();

        foreach (Renderer r in rs)
        {
            MaterialContainer mc = new MaterialContainer();
            mc.renderer = r;
            mc.materials = r.materials;
            Materials.Add(mc);
        }

        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);

            rs = child.GetComponents<Renderer>();

            foreach (Renderer r in rs)
            {
                MaterialContainer mc = new MaterialContainer();
                mc.renderer = r;
                mc.materials = r.materials;
                Materials.Add(mc);
            }

            FindMaterials(child);
        }
    }

    public void SetOpaque()
    {
        for (int i = 0; i < Materials.Count; i++)
        {
            // Renderers destroyed since Start are skipped.
            if (Materials[i].renderer!=null)
            {
                Materials[i].renderer.materials = OpaqueMaterials[i].materials;
            }
        }
    }
}

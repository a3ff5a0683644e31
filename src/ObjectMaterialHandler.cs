/*
 * Randomizes an object's look on Start. For each MaterialSet it puts a randomly chosen material
 * into one slot of the main renderer and of every LOD renderer, then sets a random texture as
 * _MainTex on that slot. The renderer and its first material are cached in Awake. Sets are applied
 * in array order, so a later set with the same MaterialId overwrites an earlier one.
 */
using UnityEngine;

public class ObjectMaterialHandler : MonoBehaviour {
    private Transform myTransform;
    private Renderer myRenderer;
    private Material myMaterial;

    [System.Serializable]
    public class MaterialSet {
        [Tooltip("Material will be changed on this location in renderer materials array.")]
        public int MaterialId;
        [Header("-----Material-----")]
        [Tooltip("Randomly selected material from this array will be applied to the renderer.")]
        public Material[] Materials;
        [Header("-----Texture-----")]
        [Tooltip("Randomly selected Texture from this array will be replace in the material at main texture.")]
        public Texture[] Textures;
    }

    public MaterialSet[] MaterialSets;
    public Renderer[] LodRenderers;
    private MaterialSet selectedMaterialSet;

    private void Awake() {
        myTransform = transform;
        myRenderer = GetComponent<Renderer>();
        // the materials array will never be empty so we target the first one which is the main material.
        myMaterial = myRenderer.materials[0];
    }

    private void Start() {
        StartBody();
    }

    private void StartBody() {
        if (MaterialSets.Length > 0) {
            for (int a = 0; a < MaterialSets.Length; a++) {
                selectedMaterialSet = MaterialSets[a];
                ChangeMaterial();
                // Re-reads the slot after ChangeMaterial so the texture goes onto the material
                // just assigned rather than the one cached before the swap.
                myMaterial = myRenderer.materials[selectedMaterialSet.MaterialId];
                ChangeTexture();
            }
        }
    }


    private void ChangeMaterial() {
        if (selectedMaterialSet.Materials.Length > 0) {
            int id = UnityEngine.Random.Range(0, selectedMaterialSet.Materials.Length);
            // Renderer.materials returns a copy of the array, so multi-slot renderers are edited
            // through that copy and assigned back; single-slot renderers are set directly and
            // MaterialId is not used.
            if (myRenderer.materials.Length > 1) {
                Material[] materials = myRenderer.materials;
                materials[selectedMaterialSet.MaterialId] = selectedMaterialSet.Materials[id];
                myRenderer.materials = materials;
            } else {
                myRenderer.material = selectedMaterialSet.Materials[id];
            }

            // The same index is reused for every LOD renderer so all levels of detail show the
            // same choice.
            for (int a = 0; a < LodRenderers.Length; a++) {
                if (LodRenderers[a].materials.Length > 1) {
                    Material[] materials = LodRenderers[a].materials;
                    materials[selectedMaterialSet.MaterialId] = selectedMaterialSet.Materials[id];
                    LodRenderers[a].materials = materials;
                } else {
                    LodRenderers[a].material = selectedMaterialSet.Materials[id];
                }
            }
        }
    }

    private void ChangeTexture() {
        if (selectedMaterialSet.Textures.Length > 0) {
            // The integer overload of Random.Range excludes the upper bound, so with 3 textures id
            // is 0, 1 or 2.
            int id = UnityEngine.Random.Range(0, selectedMaterialSet.Textures.Length);
            myMaterial.SetTexture("_MainTex", selectedMaterialSet.Textures[id]);
            for (int a = 0; a < LodRenderers.Length; a++) {
                LodRenderers[a].materials[selectedMaterialSet.MaterialId].SetTexture("_MainTex", selectedMaterialSet.Textures[id]);
            }
        }
    }
}

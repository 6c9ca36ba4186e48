/*
 * Sets up a 3D plane. Init builds three materials from the model's shirt, id and group textures
 * and assigns them to the MeshRenderer in that slot order. It then hands off to
 * AirController.Init, whose result it returns.
 */
using UnityEngine;

public class AirPrefab : MonoBehaviour
{
    public AirController Init(AirModel model)
    {
        Material[] material = new Material[3];
        material[0] = createShirtMaterial(model.shirt);
        material[1] = createCarMaterial(model.id);
        material[2] = createBaseMaterial(model.group);
        GetComponent<MeshRenderer>().materials = material;
        return GetComponent<AirController>().Init(model, this);
    }

    static Material createCarMaterial(int id)
    {
        return new Material(Shader.Find("Diffuse")) { mainTexture = AirAssets.GetInst().GetCar(id) };
    }

    static Material createShirtMaterial(int id)
    {
        // A scale of 1.4 on x repeats the shirt texture 1.4 times across its slot.
        return new Material(Shader.Find("Standard")) { mainTexture = AirAssets.GetInst().GetShirt(id), mainTextureScale = new Vector2(1.4f, 1f) };
    }

    static Material createBaseMaterial(int id)
    {
        return new Material(Shader.Find("Diffuse")) { mainTexture = AirAssets.GetInst().GetBase(id) };
    }
}

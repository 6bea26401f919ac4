using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clones one material per distinct main texture and points every renderer using that texture at
/// the clone, so the shared originals are never modified.
/// </summary>
public static class MaterialChanger
{	
	//toggle shaders for all models at once.
	public static void SetShader(List<GameObject> go, Shader shader)
	{
		//get all renderers
		List<Renderer> rends = new List<Renderer>();
		foreach(GameObject thisGo in go)
		{
			Renderer[] thisRends = thisGo.GetComponentsInChildren<Renderer>(true);
			rends.AddRange(thisRends);
		}

		//collect all materials from the renderers
		List<Material> allMaterials = new List<Material>();
		
		//create a dictionary to track which renderers are using which materials
		Dictionary<Material, List<Renderer>> matRendererDict = new Dictionary<Material, List<Renderer>>();


		//create a dictionary to track which textures are being used multiple times
		Dictionary<Texture, Material> texturesDict = new Dictionary<Texture, Material>();

		
		//get all materials from all renderers
		foreach(Renderer thisRenderer in rends)
		{
			foreach(Material thisMaterial in thisRenderer.sharedMaterials)
			{
				// A material without a main texture joins no group and is left as it is.
				if (thisMaterial.mainTexture == null)
				{
					continue;
				}
				// Materials are grouped by main texture, not by material, so two different
				// materials with the same texture end up sharing one clone.
				if (texturesDict.ContainsKey(thisMaterial.mainTexture))
				{
					//this texture is already in use by another material
					//so instead of cloning it, replace the shared materials with the cloned one
					matRendererDict[texturesDict[thisMaterial.mainTexture]].Add(thisRenderer);
				}
				else
				{

					List<Renderer> renderersThisMaterial = new List<Renderer>();
					renderersThisMaterial.Add(thisRenderer);										//pair this renderer to be added to this material dict entry
					allMaterials.Add(thisMaterial);
					matRendererDict.Add(thisMaterial, renderersThisMaterial);
					texturesDict.Add(thisMaterial.mainTexture, thisMaterial);
				}

			}
		}
		
		int count = 0;

		//loop through all materials and swap shader
		foreach(Material thisMaterial in allMaterials)
		{
			count++;

			//instantiate generates a clone
			Material mat = (Material)UnityEngine.Object.Instantiate(thisMaterial);

			// A material already on ScrollItemsShaderAdd keeps that shader; every other clone gets
			// the passed shader.
			mat.shader = mat.shader != MarketVisualModel.Instance.ScrollItemsShaderAdd ? shader : MarketVisualModel.Instance.ScrollItemsShaderAdd; 

			float xMin = -0.89f;
			float xMax = 0.53f;
			float value = 5f;
			// Half the clip width: (0.53 - -0.89) * 0.5 = 0.71.
			float BORDER = (xMax - xMin) * 0.5f;
			
			mat.SetVector("_Border", new Vector4(xMin, xMax, value, BORDER));

			//assign the cloned material back to every renderer that uses this texture.
			foreach (Renderer thisRend in matRendererDict[texturesDict[thisMaterial.mainTexture]] )
			{
				Material[] theseMaterials = thisRend.sharedMaterials;
				
				for(int i = 0; i<theseMaterials.Length; i++)
				{
					// Only the first slot with this texture on each renderer is replaced; a second
					// slot with the same texture keeps the original material.
					if(theseMaterials[i].mainTexture == thisMaterial.mainTexture)
					{
						theseMaterials[i] = mat;
						// sharedMaterials returns a copy, so the edited array must be assigned
						// back for the swap to take effect.
						thisRend.sharedMaterials = theseMaterials;
						
						//found the material and assigned the clone, so break out and move to the next renderer.
						break;
					}
				}
			}

		}
	}
}

/*
 * Serves as a base for camera effects: _Material builds a hidden, unsaved material from the shader
 * on first use, returns null while the shader is missing or unsupported, and destroys the material
 * with the component.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class PostEffectBase : MonoBehaviour {

	public Shader shader;

	private Material _material;

	public Material _Material {
		get {
			if (_material == null) {
				_material = GenerateMaterial (shader);
			}
			return _material;
		}
	}

	void OnDestroy () {
		if (_material) {
			DestroyImmediate (_material);
		}
	}

	protected Material GenerateMaterial (Shader shader) {
		if (shader == null) {
			return null;
		}
		if (!shader.isSupported) {
			return null;
		}

		Material material = new Material (shader);
		material.hideFlags = HideFlags.HideAndDontSave;
		if (material) {
			return material;
		}
		return null;
	}
}

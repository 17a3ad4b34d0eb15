/*
 * On Awake, gives each material of m_render the shader that Shader.Find returns for its shader's
 * name, and keeps the old shader when none is found.
 */
using UnityEngine;

public class ReAssignCustomShader : MonoBehaviour {
	public Renderer m_render;
	// Use this for initialization
	void Awake () {
		if(m_render != null)
		{
			Shader shader = null;
			for(int n = 0; n<m_render.materials.Length;n++)
			{
				shader = Shader.Find(m_render.materials[n].shader.name);
				if(shader != null) m_render.materials[n].shader = shader;
			}
		}
	}
}

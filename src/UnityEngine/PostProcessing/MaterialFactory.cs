/*
 * Caches one Material per shader name, so repeated Get calls return the same instance. Dispose
 * destroys every cached material and empties the cache, and any later Get builds a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // An unknown shader throws ArgumentException and leaves the cache unchanged.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            m_Materials.Clear();
        }
    }
}

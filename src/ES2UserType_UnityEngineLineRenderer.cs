/*
 * Serializes a LineRenderer's width, colour, shape, rendering, lighting, probe and sorting
 * settings, followed by its point positions. Write and Read(reader, c) form one fixed sequence
 * with no field names or count. Every value must therefore be read back at the same position and
 * with the same type it was written, and inserting, removing or reordering a line on one side
 * shifts every later field. Read(reader) gets its target from GetOrCreate and fills it through the
 * same path.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ES2UserType_UnityEngineLineRenderer : ES2Type
{
    public override void Write(object obj, ES2Writer writer)
    {
        var data = (LineRenderer)obj;
			writer.Write(data.startWidth);
		writer.Write(data.endWidth);
		writer.Write(data.widthMultiplier);
		writer.Write(data.startColor);
		writer.Write(data.endColor);
		writer.Write(data.colorGradient);
		// positionCount is written here and also sizes the array copied out at the end, so both
		// describe the same number of points.
		writer.Write(data.positionCount);
		writer.Write(data.useWorldSpace);
		writer.Write(data.loop);
		writer.Write(data.numCornerVertices);
		writer.Write(data.numCapVertices);
		writer.Write(data.textureMode);
		writer.Write(data.alignment);
		writer.Write(data.enabled);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.receiveShadows);
		writer.Write(data.material);
		writer.Write(data.sharedMaterial);
		writer.Write(data.materials);
		writer.Write(data.sharedMaterials);
		writer.Write(data.lightmapIndex);
		writer.Write(data.realtimeLightmapIndex);
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.motionVectorGenerationMode);
		writer.Write(data.realtimeLightmapScaleOffset);
		writer.Write(data.lightProbeUsage);
		writer.Write(data.lightProbeProxyVolumeOverride);
		writer.Write(data.probeAnchor);
		writer.Write(data.reflectionProbeUsage);
		writer.Write(data.sortingLayerName);
		writer.Write(data.sortingLayerID);
		writer.Write(data.sortingOrder);	
		writer.Write(data.lightmapScaleOffset);
		writer.Write(data.probeAnchor);
		writer.Write(data.shadowCastingMode);
		writer.Write(data.lightProbeUsage);
		// GetPositions fills a buffer sized to positionCount. A three-point line yields three
		// Vector3 values, which are written as one array and read back by ReadArray<Vector3> as
		// the final item.
		var iarray_skip_positions = new Vector3[data.positionCount]; 
		data.GetPositions(iarray_skip_positions);
		writer.Write(iarray_skip_positions);
	}
	
	public override object Read(ES2Reader reader)
    {
        LineRenderer data = GetOrCreate<LineRenderer>();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        LineRenderer data = (LineRenderer)c;

		data.startWidth = reader.Read<float>();
		data.endWidth = reader.Read<float>();
		data.widthMultiplier = reader.Read<float>();
		data.startColor = reader.Read<Color>();
		data.endColor = reader.Read<Color>();
		data.colorGradient = reader.Read<Gradient>();
		// The count is restored at the same position Write used. The points themselves arrive only
		// at the final SetPositions call.
		data.positionCount = reader.Read<int>();
		data.useWorldSpace = reader.Read<bool>();
		data.loop = reader.Read<bool>();
		data.numCornerVertices = reader.Read<int>();
		data.numCapVertices = reader.Read<int>();
		data.textureMode = (LineTextureMode)reader.Read<LineTextureMode >();
		data.alignment = (LineAlignment)reader.Read<LineAlignment >();
		data.enabled = reader.Read<bool>();
		data.shadowCastingMode = (UnityEngine.Rendering.ShadowCastingMode)reader.Read<UnityEngine.Rendering.ShadowCastingMode >();
		data.receiveShadows = reader.Read<bool>();
		data.material = reader.Read<Material>();
		data.sharedMaterial = reader.Read<Material>();
		// Arrays are read with ReadArray to match the array values Write emitted for materials and
		// sharedMaterials.
		data.materials = reader.ReadArray<Material>();
		data.sharedMaterials = reader.ReadArray<Material>();
		data.lightmapIndex = reader.Read<int>();
		data.realtimeLightmapIndex = reader.Read<int>();
		data.lightmapScaleOffset = reader.Read<Vector4>();
		data.motionVectorGenerationMode = (MotionVectorGenerationMode)reader.Read<MotionVectorGenerationMode >();
		data.realtimeLightmapScaleOffset = reader.Read<Vector4>();
		data.lightProbeUsage = (UnityEngine.Rendering.LightProbeUsage)reader.Read<UnityEngine.Rendering.LightProbeUsage >();
		data.lightProbeProxyVolumeOverride = reader.Read<GameObject>();
		data.probeAnchor = reader.Read<Transform>();
		data.reflectionProbeUsage = (UnityEngine.Rendering.ReflectionProbeUsage)reader.Read<UnityEngine.Rendering.ReflectionProbeUsage >();
		data.sortingLayerName = reader.Read<string>();
		data.sortingLayerID = reader.Read<int>();
		data.sortingOrder = reader.Read<int>();
		data.lightmapScaleOffset = reader.Read<Vector4>();
		data.probeAnchor = reader.Read<Transform>();
		data.shadowCastingMode = (UnityEngine.Rendering.ShadowCastingMode)reader.Read<UnityEngine.Rendering.ShadowCastingMode >();
		data.lightProbeUsage = (UnityEngine.Rendering.LightProbeUsage)reader.Read<UnityEngine.Rendering.LightProbeUsage >();
		data.SetPositions(reader.ReadArray<Vector3>());			
    }

    public ES2UserType_UnityEngineLineRenderer() : base(typeof(LineRenderer))
    {
    }
}

/*
 * Describes a model transform as a versioned JSON object with Version fixed at 1 and Type at the
 * Transform3D tag. Its scale orientation, scale, rotation, translation and reverses flag are all
 * optional, and each is left out when null. ABusModelInstance.Example uses Example as its
 * transform.
 */
using Autodesk.Bim360.Entities.Internals;
using Newtonsoft.Json;
using System;

namespace Autodesk.Bim360.Entities.Viewer.V1
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Transform3D : IVersionedEntity
	{
		private const string SCALEORIENTATION = "ScaleOrientation";
		private const string SCALE = "Scale";
		private const string ROTATION = "Rotation";
		private const string TRANSLATION = "Translation";
		private const string REVERSES = "Reverses";
		private const String TYPE = "Transform3D";
		/// <summary>
		/// The version of the shared viewer models.
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version
		{
			get { return 1; }
		}

		[JsonProperty("Type", Required = Required.Always)]
		public string Type
		{
			get { return TYPE; }
		}

		[JsonProperty(SCALEORIENTATION, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Rotation3D ScaleOrientation { get; set; }

		[JsonProperty(SCALE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Scale3D Scale { get; set; }

		[JsonProperty(ROTATION, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Rotation3D Rotation { get; set; }

		[JsonProperty(TRANSLATION, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public Translation3D Translation { get; set; }

		/// <summary>
		/// Reverses is a nullable bool, so an absent key stays null rather than false, and false is
		/// written out while null is not.
		/// </summary>
		[JsonProperty(REVERSES, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public bool? Reverses { get; set; }

		/// <summary>
		/// Each read builds a new object with all five parts set, so its JSON carries every key as
		/// well as Version and Type.
		/// </summary>
		public static Transform3D Example
		{
			get
			{
				var t3d =
					new Transform3D()
					{
						Rotation = new Rotation3D() { X = 1, Y = 2, Z = 3 },
						Scale = new Scale3D() { X = 4, Y = 5, Z = 6 },
						ScaleOrientation = new Rotation3D() { X = 7, Y = 8, Z = 9 },
						Translation = new Translation3D()
						{
							X = 10,
							Y = 11,
							Z = 12
						},
						Reverses = true,
					};
				return t3d;
			}
		}
	}
}

/*
 * Defines a versioned camera description that serializes to JSON with required pose, projection
 * and extent values plus four optional groups of settings. Json.NET calls VerifyInputData after
 * reading and VerifyOutputData after writing. Both require, through ValidateOptionalSets and
 * TestForAllNullOrAllNonNull, that each optional group is either fully given or fully absent.
 * Reading also rejects all-zero direction vectors, while writing rejects a non-positive extent,
 * scale factor or target distance. Example builds an instance that passes every check.
 */
using Autodesk.Bim360.Entities.Viewer.Camera;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.Bim360.Entities.Viewer.V1
{
	[JsonObject(MemberSerialization.OptIn)]
	public class CommonCamera : IVersionedEntity
	{
		private const String TYPE = "AutodeskCommonCamera";
		private const string UNITS_TO_METERS = "UnitsToMetersScaleFactor";
		private const string WORLD_UP = "WorldUpDirection";
		private const string WORLD_FRONT = "WorldFrontDirection";
		private const string WORLD_RIGHT = "WorldRightDirection";
		private const string POSITION = "Position";
		private const string VIEW_DIRECTION = "ViewDirection";
		private const string UP_DIRECTION = "UpDirection";
		private const string PROJECTION = "Projection";
		private const string VERTICAL_EXTENT = "VerticalExtent";
		private const string HORZ_EXTENT = "HorizontalExtent";
		private const string TARGET_DISTANCE = "TargetDistance";
		private const string NEAR_DISTANCE = "NearDistance";
		private const string NEAR_DISTANCE_TYPE = "NearDistanceType";
		private const string FAR_DISTANCE = "FarDistance";
		private const string FAR_DISTANCE_TYPE = "FarDistanceType";
		private const string UP_OFFSET = "UpOffset";
		private const string RIGHT_OFFSET = "RightOffset";
		private const string IMAGE_FIT = "ImageFit";
		private const string HORZ_SCALE = "HorizontalScale";
		private const string APERTURE_DIAMETER = "ApertureDiameter";
		private const string SHUTTER_SPEED = "ShutterSpeed";

		/// <summary>
		/// The version of the camera property model.
		/// </summary>
		[JsonProperty("Version", Required = Required.Always)]
		public int Version
		{
			// The property has only a getter, so a Version value in a parsed document does not
			// change it.
			get { return 1; }
		}

		/// <summary>
		/// Required to persist this camera setting as a part of the meta JSON.
		/// </summary>
		[JsonProperty("Type", Required = Required.Always)]
		public string Type
		{
			get { return TYPE; }
		}

		/// <summary>
		/// The scale factor to convert units into meters.
		/// </summary>
		[JsonProperty(UNITS_TO_METERS, Required = Required.Always)]
		public double UnitsToMetersScaleFactor { get; set; }

		/// <summary>
		/// The world up direction.
		/// </summary>
		[JsonProperty(WORLD_UP, Required = Required.Always)]
		public Direction3D WorldUpDirection { get; set; }

		/// <summary>
		/// The world front direction.
		/// </summary>
		[JsonProperty(WORLD_FRONT, Required = Required.Always)]
		public Direction3D WorldFrontDirection { get; set; }

		/// <summary>
		/// The world right direction.
		/// </summary>
		[JsonProperty(WORLD_RIGHT, Required = Required.Always)]
		public Direction3D WorldRightDirection { get; set; }

		/// <summary>
		/// The position in world directions.
		/// </summary>
		[JsonProperty(POSITION, Required = Required.Always)]
		public Position3D Position { get; set; }

		/// <summary>
		/// The direction in which the camera is looking.
		/// </summary>
		[JsonProperty(VIEW_DIRECTION, Required = Required.Always)]
		public Direction3D ViewDirection { get; set; }

		/// <summary>
		/// UpDirection is required and, like the other direction vectors, must not be all zeros
		/// when it is read.
		/// </summary>
		[JsonProperty(UP_DIRECTION, Required = Required.Always)]
		public Direction3D UpDirection { get; set; }

		/// <summary>
		/// A string in {'ORTHOGONAL', 'AXONOMETRIC', 'PERSPECTIVE'}
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		[JsonProperty(PROJECTION, Required = Required.Always)]
		public ProjectionType Projection { get; set; }

		/// <summary>
		/// The vertical field of view in degrees
		/// </summary>
		[JsonProperty(VERTICAL_EXTENT, Required = Required.Always)]
		public double VerticalExtent { get; set; }

		/// <summary>
		/// The horizontal field of view in degrees
		/// </summary>
		[JsonProperty(HORZ_EXTENT, Required = Required.Always)]
		public double HorizontalExtent { get; set; }

		/// <summary>
		/// The distance from the camera to the point of interest
		/// </summary>
		[JsonProperty(TARGET_DISTANCE, Required = Required.Always)]
		public double TargetDistance { get; set; }

		/// <summary>
		/// Near plane distance
		/// </summary>
		[JsonProperty(NEAR_DISTANCE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? NearDistance { get; set; }

		/// <summary>
		/// Near plane distance type; "Constrained" or "Absolute"
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		[JsonProperty(NEAR_DISTANCE_TYPE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public NearDistanceType? NearDistanceType { get; set; }

		/// <summary>
		/// Far plane distance
		/// </summary>
		[JsonProperty(FAR_DISTANCE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? FarDistance { get; set; }

		/// <summary>
		/// Far plane distance type; "Auto" or "Absolute"
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		[JsonProperty(FAR_DISTANCE_TYPE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public FarDistanceType? FarDistanceType { get; set; }

		/// <summary>
		/// Asymmetric Frustum 
		/// </summary>
		[JsonProperty(UP_OFFSET, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? UpOffset { get; set; }

		/// <summary>
		/// Asymmetric Frustum 
		/// </summary>
		[JsonProperty(RIGHT_OFFSET, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? RightOffset { get; set; }

		/// <summary>
		/// Image Fitting
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		[JsonProperty(IMAGE_FIT, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public ImageFitType? ImageFit { get; set; }

		/// <summary>
		/// HorizontalScale forms the Image Fitting set with ImageFit, so both must be given or both
		/// omitted.
		/// </summary>
		[JsonProperty(HORZ_SCALE, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? HorizontalScale { get; set; }

		/// <summary>
		/// Physical Camera 
		/// </summary>
		[JsonProperty(APERTURE_DIAMETER, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? ApertureDiameter { get; set; }

		/// <summary>
		/// ShutterSpeed pairs with ApertureDiameter in the Physical set. A value of 0 still counts
		/// as given, because only null counts as missing.
		/// </summary>
		[JsonProperty(SHUTTER_SPEED, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public double? ShutterSpeed { get; set; }

		#region validation

		/// <summary>
		/// Runs after Json.NET has written the object, so a failed check throws
		/// JsonSerializationException out of the Serialize call once the camera's JSON has been
		/// emitted. This is the only path that applies the positive-value rules in
		/// ValidateRequired.
		/// </summary>
		[OnSerialized]
		private void VerifyOutputData(StreamingContext context)
		{
			ValidateOptionalSets((setName) => { throw new JsonSerializationException(String.Format("Not all values in set {0} have been properly specified", setName)); });
			ValidateRequired();
		}

		/// <summary>
		/// Runs once Json.NET has filled the properties. An incomplete optional set raises
		/// ApplicationException here instead of JsonSerializationException, and each direction
		/// vector must have a non-zero component, though Position is not checked. The
		/// positive-value checks are not repeated on input, so a parsed camera may carry a zero
		/// extent.
		/// </summary>
		[OnDeserialized]
		private void VerifyInputData(StreamingContext context)
		{
			ValidateOptionalSets((setName) => { throw new ApplicationException(String.Format("Not all values in set {0} have been properly specified", setName)); });
			ValidateVector(this.WorldUpDirection, WORLD_UP);
			ValidateVector(this.WorldRightDirection, WORLD_RIGHT);
			ValidateVector(this.WorldFrontDirection, WORLD_FRONT);
			ValidateVector(this.ViewDirection, VIEW_DIRECTION);
			ValidateVector(this.UpDirection, UP_DIRECTION);
		}

		/// <summary>
		/// Checks the four optional groups in order (Near/Far, Asymmetric Frustum, Image Fitting,
		/// Physical) and passes the name of an incomplete group to onError. Both callers pass
		/// callbacks that throw, so the first failure stops the later groups from being checked.
		/// The nullable members are boxed into the arrays, and an unset nullable boxes to null,
		/// which is what the test looks for.
		/// </summary>
		private void ValidateOptionalSets(Action<String> onError)
		{
			TestForAllNullOrAllNonNull(new Object[] { NearDistance, NearDistanceType, FarDistance, FarDistanceType }, "Near/Far", onError);
			TestForAllNullOrAllNonNull(new Object[] { UpOffset, RightOffset }, "Asymmetric Frustum", onError);
			TestForAllNullOrAllNonNull(new Object[] { ImageFit, HorizontalScale }, "Image Fitting", onError);
			TestForAllNullOrAllNonNull(new Object[] { ApertureDiameter, ShutterSpeed }, "Physical", onError);
		}

		/// <summary>
		/// Records whether the first item was null and compares every later item with that result,
		/// which is never updated after the first item. For {0.1, Constrained, null, Auto}, the
		/// first item sets lastObjectNull to false; the third item is null against false, so
		/// onError("Near/Far") fires. An empty list calls nothing, and an onError that returns lets
		/// the loop report each mismatch.
		/// </summary>
		private static void TestForAllNullOrAllNonNull(IEnumerable<Object> objects, String setName, Action<String> onError)
		{
			bool? lastObjectNull = null;

			foreach (var obj in objects)
			{
				// These two assignments come first so that lastObjectNull always has a value when
				// the mismatch tests below read .Value. On the first item those tests compare the
				// item with itself and never fire.
				if (false == (null == obj) && false == lastObjectNull.HasValue)
					lastObjectNull = false;

				if (null == obj && false == lastObjectNull.HasValue)
					lastObjectNull = true;

				if (false == (null == obj) && true == lastObjectNull.Value)
					onError(setName);

				if ((null == obj) && (false == lastObjectNull.Value))
					onError(setName);
			}
		}

		/// <summary>
		/// Each of these four values must be strictly positive, so 0 or a negative number throws
		/// JsonSerializationException. Required.Always cannot rule out a zero, because these are
		/// plain doubles that are always written.
		/// </summary>
		private void ValidateRequired()
		{
			if (this.HorizontalExtent <= 0)
				throw new JsonSerializationException("HorizontalExtent should be greater than zero");
			if (this.VerticalExtent <= 0)
				throw new JsonSerializationException("VerticalExtent should be greater than zero");
			if (this.UnitsToMetersScaleFactor <= 0)
				throw new JsonSerializationException("UnitsToMetersScaleFactor should be greater than zero");
			if (this.TargetDistance <= 0)
				throw new JsonSerializationException("TargetDistance should be greater than zero");
		}

		/// <summary>
		/// Only the exact zero vector is rejected. (0,0,0) throws ApplicationException, while
		/// (0,0,-1) or (0,0,5) passes, since length is not checked.
		/// </summary>
		private void ValidateVector(Array3D vec, string vecName)
		{
			if (vec.X == 0 && vec.Y == 0 && vec.Z == 0)
				throw new ApplicationException(String.Format("{0} should be greater than zero", vecName));
		}
		#endregion

		#region example

		/// <summary>
		/// Every optional group is filled, so the example passes both validation paths. Members set
		/// to 0, such as RightOffset and ShutterSpeed, still count as specified.
		/// </summary>
		public static CommonCamera Example
		{
			get
			{
				var cc =
					new CommonCamera()
					{
						UnitsToMetersScaleFactor = 1.0,
						WorldUpDirection = new Direction3D(0.0f, 0.0f, 1.0f),
						WorldFrontDirection = new Direction3D(0.0f, -1.0f, 0.0f),
						WorldRightDirection = new Direction3D(1.0f, 0.0f, 0.0f),
						Position = new Position3D(0.0f, 0.0f, 0.0f),
						ViewDirection = new Direction3D(0.0f, 1.0f, 0.0f),
						UpDirection = new Direction3D(0.0f, 0.0f, 1.0f),
						Projection = ProjectionType.Perspective,
						TargetDistance = 10,
						HorizontalExtent = 4,
						VerticalExtent = 3,
						NearDistance = .1, //optional
						NearDistanceType = Camera.NearDistanceType.Constrained, //optional
						FarDistance = 100,//optional
						FarDistanceType = Camera.FarDistanceType.Auto, //optional
						RightOffset = 0, //Asymmetric Frustum: optional
						UpOffset = 1.5, //Asymmetric Frustum: optional
						ImageFit = ImageFitType.Vertical, //Image Fitting: optional
						HorizontalScale = 1, //Image Fitting: optional
						ApertureDiameter = .01, //Physical Camera: optional
						ShutterSpeed = 0, //Physical Camera: optional
					};
				return cc;
			}
		}

		#endregion example
	}
}

/*
 * Describes the bracing for a panel: the diagonal brace spacing and a failure flag, a cumulative
 * force, the lateral brace material, the bracing type both as set and as manually selected by the
 * user, the number of braces used, an eliminator length, a T_I_Material and a maximum unbraced
 * length.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PanelBracing
	{
		public System.Nullable<float> DiagonalBraceSpacing
		{
			get;
			set;
		}

		public System.Nullable<bool> IsDiagonalBracingFailed
		{
			get;
			set;
		}

		public System.Nullable<float> CumulativeForce
		{
			get;
			set;
		}

		public Material LatBrcMat
		{
			get;
			set;
		}

		public System.Nullable<BracingTypeFlag> BrType
		{
			get;
			set;
		}

		/// <summary>
		/// The user's manual choice is kept apart from BrType, and the class does not decide which
		/// of the two takes effect.
		/// </summary>
		public System.Nullable<BracingTypeFlag> BrTypeManuallySelectedByUser
		{
			get;
			set;
		}

		public System.Nullable<int> NumberOfBracesUsed
		{
			get;
			set;
		}

		public System.Nullable<float> EliminatorLength
		{
			get;
			set;
		}

		/// <summary>
		/// The name is kept as declared, and the constructor fills it from the t_I_Material
		/// argument.
		/// </summary>
		public Material T_I_Material
		{
			get;
			set;
		}

		public System.Nullable<float> MaxUnbrLen
		{
			get;
			set;
		}

		public PanelBracing()
		{
		}

		public PanelBracing(System.Nullable<float> diagonalBraceSpacing, System.Nullable<bool> isDiagonalBracingFailed, System.Nullable<float> cumulativeForce, Material latBrcMat, System.Nullable<BracingTypeFlag> brType, System.Nullable<BracingTypeFlag> brTypeManuallySelectedByUser, System.Nullable<int> numberOfBracesUsed, System.Nullable<float> eliminatorLength, Material t_I_Material, System.Nullable<float> maxUnbrLen)
		{
			this.DiagonalBraceSpacing = diagonalBraceSpacing;
			this.IsDiagonalBracingFailed = isDiagonalBracingFailed;
			this.CumulativeForce = cumulativeForce;
			this.LatBrcMat = latBrcMat;
			this.BrType = brType;
			this.BrTypeManuallySelectedByUser = brTypeManuallySelectedByUser;
			this.NumberOfBracesUsed = numberOfBracesUsed;
			this.EliminatorLength = eliminatorLength;
			this.T_I_Material = t_I_Material;
			this.MaxUnbrLen = maxUnbrLen;
		}
	}
}

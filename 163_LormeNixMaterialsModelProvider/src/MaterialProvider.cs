using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Provider for a material.
	/// </summary>
	internal abstract class MaterialProvider : IMaterialProvider
	{
		/// <summary>
		/// Both fields are set once in the constructor and never replaced.
		/// </summary>
		readonly Connection _connection;
		readonly Material _material;

		public Guid Id
		{
			get { return _material.Id; }
		}

		public Connection Connection
		{
			get { return _connection; }
		}

		/// <summary>
		/// Implemented explicitly, so derived classes reach it by casting to IMaterialProvider.
		/// </summary>
		public Material Material
		{
			get { return _material; }
		}

		/// <summary>
		/// Creates a provider for <paramref name="material"/>.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="material">The material to get provider for.</param>
		public MaterialProvider(Connection connection, Material material)
		{
			_connection = connection;
			_material = material;
		}
	}
}

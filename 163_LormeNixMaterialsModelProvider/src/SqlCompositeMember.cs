/*
 * Reads and writes composite members, which are materials listed under a parent material, through
 * one stored procedure per operation. Select runs without a transaction and wraps each row in a
 * CompositeMemberProvider bound to the same connection. Update, Insert and Delete run on a handle
 * taken from the caller's TransactionProvider. Quantity and length each pair a value with a
 * formula id. A null object is written as two database nulls, and a Guid.Empty formula id is
 * written as a null formula, so "no formula" and "no value" both end up as NULL in the database.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;

#endregion

namespace LormeNix.Materials.ModelProvider
{
    internal static class SqlCompositeMember
    {
		#region Fields
		/// <summary>
		/// These procedure names, and the parameter names added below, must match the database
		/// objects exactly, because the commands bind by name.
		/// </summary>
		private const string _sprocGetCompositeMembersByParentMaterialsId =
			"[LormeNix].[Get_CompositeMembersByParentMaterialsId]";

		private const string _sprocUpdateCompositeMembers =
			"[LormeNix].[Update_CompositeMembers]";

		private const string _sprocInsertCompositeMembers =
			"[LormeNix].[Insert_CompositeMembers]";

		private const string _sprocDelCompositeMembers =
			"[LormeNix].[Del_CompositeMembers]";
		#endregion

		#region Select
		public static List<ICompositeMemberProvider> Select(Connection connection,
        														Guid parentMaterialId)
		{
			List<ICompositeMemberProvider> members = new List<ICompositeMemberProvider>();

			// Passing null to CreateHandle means this read is not enlisted in any caller's
			// transaction.
			using (Connection.Handle handle = connection.CreateHandle(null))
			{
				using (SqlCommand command = handle.CreateCommand(_sprocGetCompositeMembersByParentMaterialsId))
				{
                    command.Parameters.Add("@ParentMaterialsId", SqlDbType.UniqueIdentifier).Value = parentMaterialId;

					using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
					{
						while (reader.Read())
						{
                            // A quantity object is built only when MaterialQuantity is non-null,
                            // and its formula id is read only in that case. For example, a row
                            // with MaterialQuantity NULL gives a null compositeQuantity, whatever
                            // QuantityFormulasid holds.
                            short? quantity = reader.GetNullableInt16("MaterialQuantity");
                            CompositeQuantity compositeQuantity = (!quantity.HasValue) ? null : new CompositeQuantity(quantity.Value, reader.GetGuid("QuantityFormulasid"));

                            // Length follows the same rule as quantity: the Real column becomes a
                            // float, and a NULL MaterialLength gives a null compositeLength.
                            float? length = reader.GetNullableFloat("MaterialLength");
                            CompositeLength compositeLength = (! length.HasValue) ? null : new CompositeLength(length.Value, reader.GetGuid("LengthFormulasId"));

                            // The member's MaterialKey is rebuilt from two columns,
                            // MaterialCategoriesId and MaterialsId. The parent id is not stored on
                            // the member; it is known only from the query argument.
                            CompositeMember newCompositeMember = new CompositeMember(reader.GetGuid("CompositeMembersId"),
                                                                                     reader.GetGuid("CategoriesId"),
                                                                                     new Common.MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId")),
                                                                                     compositeQuantity,
                                                                                     compositeLength);

							members.Add(new CompositeMemberProvider(connection, newCompositeMember));
						}
					}
				}
			}
            return members;
		}
		#endregion


        #region Update
        /// <summary>
        /// The row is chosen by compositeMember.Id. The parent material is not sent, so this method
        /// cannot move a member to another parent.
        /// </summary>
        public static void Update(TransactionProvider transaction,
                                  CompositeMember compositeMember)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositeMember._sprocUpdateCompositeMembers))
                {
                    command.Parameters.Add("@CompositeMembersId", SqlDbType.UniqueIdentifier).Value = compositeMember.Id;
                    // Only the EntityID of the MaterialKey is written; the material's category is
                    // not passed to the procedure.
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = compositeMember.MaterialKey.EntityID;

                    // A null Quantity clears both the amount and its formula in a single step.
                    if (compositeMember.Quantity == null)
                    {
                        command.Parameters.Add("@MaterialQuantity", SqlDbType.SmallInt).Value = DBNull.Value;
                        command.Parameters.Add("@QuantityFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add("@MaterialQuantity", System.Data.SqlDbType.SmallInt).Value = compositeMember.Quantity.Value;
                        // Guid.Empty stands for "no formula". For example, Quantity 3 with an
                        // empty FormulaId sends @MaterialQuantity 3 and @QuantityFormulasId NULL.
                        if (compositeMember.Quantity.FormulaId == Guid.Empty)
                            command.Parameters.Add("@QuantityFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                        else
                            command.Parameters.Add("@QuantityFormulasId", SqlDbType.UniqueIdentifier).Value = compositeMember.Quantity.FormulaId;
                    }

                    command.Parameters.Add("@CategoriesId ", SqlDbType.UniqueIdentifier).Value = compositeMember.CategoryId;
                    // CompositeMember carries no label, so an empty string is always written for
                    // it.
                    command.Parameters.Add("@MaterialLabel ", SqlDbType.NVarChar).Value = String.Empty;

                    // Length uses the same null and Guid.Empty rules as quantity, sent as a Real.
                    if (compositeMember.Length == null)
                    {
                        command.Parameters.Add("@MaterialLength", SqlDbType.Real).Value = DBNull.Value;
                        command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add("@MaterialLength", SqlDbType.Real).Value = compositeMember.Length.Value;
                        if (compositeMember.Length.FormulaId == Guid.Empty)
                            command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                        else
                            command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = compositeMember.Length.FormulaId;
                    }

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion


        #region Insert
        /// <summary>
        /// The member id comes from compositeMember.Id, not from the database, so the caller must
        /// supply a new Guid. The parent material is given separately because CompositeMember does
        /// not hold it.
        /// </summary>
        public static void Insert(TransactionProvider transaction,
                                  Guid parentMaterialId,
                                  CompositeMember compositeMember)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositeMember._sprocInsertCompositeMembers))
                {
                    command.Parameters.Add("@CompositeMembersId", SqlDbType.UniqueIdentifier).Value = compositeMember.Id;
                    command.Parameters.Add("@ParentMaterialsId", SqlDbType.UniqueIdentifier).Value = parentMaterialId;
                    command.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = compositeMember.MaterialKey.EntityID;

                    // The null handling matches Update, so a member inserted without a quantity is
                    // stored with NULL in both the quantity and its formula.
                    if (compositeMember.Quantity == null)
                    {
                        command.Parameters.Add("@MaterialQuantity", SqlDbType.SmallInt).Value = DBNull.Value;
                        command.Parameters.Add("@QuantityFormulasid", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add("@MaterialQuantity ", SqlDbType.SmallInt).Value = compositeMember.Quantity.Value;
                        if (compositeMember.Quantity.FormulaId == Guid.Empty)
                            command.Parameters.Add("@QuantityFormulasid", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                        else
                            command.Parameters.Add("@QuantityFormulasid", SqlDbType.UniqueIdentifier).Value = compositeMember.Quantity.FormulaId;
                    }

                    command.Parameters.Add("@CategoriesId ", SqlDbType.UniqueIdentifier).Value = compositeMember.CategoryId;
                    // As in Update, the label is always stored as an empty string.
                    command.Parameters.Add("@MaterialLabel ", SqlDbType.NVarChar).Value = String.Empty;

                    // A null Length stores NULL for both the length and its formula; a Guid.Empty
                    // formula id stores NULL for the formula only.
                    if (compositeMember.Length == null)
                    {
                        command.Parameters.Add("@MaterialLength", SqlDbType.Real).Value = DBNull.Value;
                        command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add("@MaterialLength", SqlDbType.Real).Value = compositeMember.Length.Value;
                        if (compositeMember.Length.FormulaId == Guid.Empty)
                            command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                        else
                            command.Parameters.Add("@LengthFormulasId", SqlDbType.UniqueIdentifier).Value = compositeMember.Length.FormulaId;
                    }

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion


        #region Delete
        /// <summary>
        /// Only the member id is needed; the parent material plays no part in the delete.
        /// </summary>
        public static void Delete(TransactionProvider transaction, Guid compositeMembersId)
        {
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(SqlCompositeMember._sprocDelCompositeMembers))
                {
                    command.Parameters.Add("@CompositeMembersId ", SqlDbType.UniqueIdentifier).Value = compositeMembersId;

                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}

/*
 * Adds to a SelectBuilder a correlated subquery column that fetches one PIMString Value for each
 * row of the outer query. The subquery matches PIMString.IDStringSet against a column of the outer
 * type and, when a language is given, also requires that IDLand. Its result is named after a
 * property of the alias type. The one-type overload forwards with that type in both roles.
 */
using System;

using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.PIM.Objects;

namespace de.BrileTia.PIM.Data
{
   public static class PimStringHelper
    {


        public static SelectBuilder AddPimStringSelect<TSetID, TAlias>(this SelectBuilder sb, string nameofTSetIDProperty, string nameofTAliasProperty, long? langID) where TSetID : MappableObject where TAlias : MappableObject
        {
            IWhereBuilder langCondition = null;
            if (langID != null)
                langCondition = FieldValueComparer.FromMappableObject<PIMString>("IDLand", Operator.Equals, langID, true);

            var fields = sb.GetFieldsAsFieldsCollection();
            // Ordering by IDLand ascending with Limit 1 makes the subquery yield a single value;
            // when several rows match, the lowest IDLand wins, e.g. rows with IDLand 2 and 5 give
            // the value of IDLand 2.
            var pimStringSelect = new SubqueryField
            {
                Select = new SelectBuilder()
                {
                    Fields = Field.FromMappableObject<PIMString>("Value", true),
                    From = TableName.FromMappableObject<PIMString>(),
                    Where = new AndWhere
                    {
                        langCondition, FieldComparer.FromMappableObject<TSetID, PIMString>(nameofTSetIDProperty, Operator.Equals, "IDStringSet")
                    },
                    Limit = new Limit(1),
                    OrderBy = OrderBy.FromMappableObject<PIMString>("IDLand", SortDirection.Ascending, true)
                },
                Alias = MappableObject.GetFieldByPropertyName<TAlias>(nameofTAliasProperty, false)
            };
            // The subquery goes into the collection from GetFieldsAsFieldsCollection, and the same
            // builder is returned for chaining.
            fields.Add(pimStringSelect);
            return sb;
        }
        public static SelectBuilder AddPimStringSelect<TSetIDAlias>(this SelectBuilder sb, string nameofTSetIDProperty, string nameofTAliasProperty, long? langID) where TSetIDAlias : MappableObject
        {
            return AddPimStringSelect<TSetIDAlias, TSetIDAlias>(sb, nameofTSetIDProperty, nameofTAliasProperty, langID);
        }
    }
}

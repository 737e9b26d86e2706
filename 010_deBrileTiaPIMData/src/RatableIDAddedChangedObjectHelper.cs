/*
 * Adds rating support to SQL builders for RatableIDAddedChangedObject types. AddRatingFilter turns
 * a short filter string into conditions on a computed ratingpercent column and attaches them to
 * HAVING. ParseFilterString splits the string into OR-joined blocks, each read by ParseBlock
 * through a shared index. ToUpdateRatingBuilder and UpdateRatingInDB write Rating and MaxRating
 * back for one ID.
 */
using System;
using System.Collections.Generic;

using de.BrileTia.Data.SQL.Builder;
using de.BrileTia.PIM.Objects;
using de.BrileTia.Data;
using MySql.Data.MySqlClient;

namespace de.BrileTia.PIM.Data
{
    public static class RatableIDAddedChangedObjectHelper
    {
        /// <summary>
        /// A blank filter leaves the builder unchanged; otherwise the computed column is added to
        /// the select list because the HAVING condition refers to its alias.
        /// </summary>
        public static SelectBuilder AddRatingFilter<T>(this SelectBuilder sb, string filterChar) where T : RatableIDAddedChangedObject
        {
            if (string.IsNullOrWhiteSpace(filterChar))
                return sb;

            var whereFilter = ParseFilterString(filterChar, "ratingpercent");
            if (whereFilter != null)
            {
                var fields = sb.Fields as FieldCollection;
                if (fields == null)
                {
                    fields = new FieldCollection(sb.Fields);
                    sb.Fields = fields;
                }
                // IfNull turns a missing Rating into 0 and a missing MaxRating into 1, e.g. Rating
                // 3 of MaxRating 4 gives 0.75.
                var ratingPercentCalculation = new MultiFunction
                {
                    Left = new IfNull(Field.FromMappableObject<T>("Rating", true), 0),
                    Operator = MathSymbol.Divide,
                    Right = new IfNull(Field.FromMappableObject<T>("MaxRating", true), 1),
                    Alias = "ratingpercent"
                };
                fields.Add(ratingPercentCalculation);
                // An existing AndWhere gets the filter appended; any other Having, null included,
                // is wrapped with the filter in a new AndWhere.
                var having = sb.Having as AndWhere;
                if (having == null)
                {
                    having = new AndWhere(sb.Having, whereFilter);
                    sb.Having = having;
                }
                else
                {
                    having.Add(whereFilter);
                }
            }
            return sb;
        }


        public static UpdateBuilder ToUpdateRatingBuilder<T>(this T obj) where T : RatableIDAddedChangedObject
        {
            var stmt = new UpdateBuilder();
            stmt.SetList = new KeyValuePairCollection
            {
                KeyValuePair.FromMappableObject<T>( "Rating", obj.Rating, true),
                KeyValuePair.FromMappableObject<T>( "MaxRating", obj.MaxRating, true),
            };
            stmt.TableName = TableName.FromMappableObject<T>();
            stmt.Where = FieldValueComparer.FromMappableObject<T>("ID", Operator.Equals, obj.ID, true);

            return stmt;
        }

        /// <summary>
        /// Accepts any object and calls RefreshRatings only on a RatableIDAddedChangedObject; other
        /// objects and null are ignored.
        /// </summary>
        public static void TryClearRating(this object obj)
        {
            var parent = obj as RatableIDAddedChangedObject;
            if (parent != null)
                parent.RefreshRatings();
        }

        public static void UpdateRatingInDB<T>(this T obj) where T : RatableIDAddedChangedObject
        {
            // RefreshRatings runs first, so the update writes Rating and MaxRating as they stand
            // afterwards; the builder's string conversion yields the SQL that is executed.
            obj.RefreshRatings();
            ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>.SqlExecuteNonQuery((string)obj.ToUpdateRatingBuilder());
        }

        /// <summary>
        /// Reads one block from i: '&lt;' and '&gt;' set the operator, with the last one winning.
        /// The first known rating letter ends the block with i left on it. A comma or an unknown
        /// character stops the block without a value, which yields null.
        /// </summary>
        private static IWhereBuilder ParseBlock(string str, ref int i, string percentSQLFieldName)
        {
            Operator op = Operator.Equals;
            double? val = null;
            string sign = null;
            while(str.Length > i)
            {
                if(str[i] == '<')
                {
                    op = Operator.Smaller;
                }
                else if(str[i] == '>')
                {
                    op = Operator.Greater;
                }
                else if(str[i] == ',')
                {
                    break;
                }
                else
                {
                    int? index = Rating.FindIndex(str[i].ToString());
                    if(!index.HasValue)
                    {
                        break;
                    }
                    val = Rating.LetterToPercente(str[i].ToString());
                    sign = str[i].ToString();
                    break;
                }

                i++;
            }
            if(val != null)
            {
                // Without an operator the letter stands for its band, ratingpercent >= min and <
                // max, reduced to one comparison when only one bound exists.
                if(op == Operator.Equals)
                {
                    double? min, max;
                    Rating.LetterToBounds(sign, out min, out max);
                    var bounds = new AndWhere();
                    if (min != null)
                        bounds.Add(new FieldValueComparer(percentSQLFieldName, Operator.GreaterAndEquals, min));
                    if (max != null)
                        bounds.Add(new FieldValueComparer(percentSQLFieldName, Operator.Smaller, max));
                    if(bounds.Count == 1)
                        return bounds[0];
                    return bounds;
                }
                return new FieldValueComparer(percentSQLFieldName, op, val);
            }
            return null;
        }

        private static IWhereBuilder ParseFilterString(string str, string percentSQLFieldName)
        {
            var result = new OrWhere();
            int i = 0;

            if(str.Length > 1 && str[0] == '!')
            {
                result.IsNot = true;
                i++;
            }
            while(str.Length > i)
            {
                var block = ParseBlock(str, ref i, percentSQLFieldName);
                if (block != null)
                    result.Add(block);
                // Stepping past where ParseBlock stopped skips the letter or comma, so "<B,A"
                // gives the blocks "<B" and "A", and "AB" also gives two blocks.
                i++;
            }
            // With no usable block AddRatingFilter leaves the query as it was; a single block is
            // returned without the OR wrapper.
            if (result.Count == 0)
                return null;
            if(result.Count == 1)
                return result[0];
            return result;
        }
    }
}

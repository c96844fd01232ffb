/*
 * Base for per-entity sheet mappings: subclasses supply the column list, the sheet name and the
 * data access that the export and import services call. FindMappingByProperty lets a subclass
 * locate a column by the property its export selector reads, instead of by header text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Shared.ImportExport
{
    public abstract class MappingConfiguration<T>
    {
        public required List<MappingItem<T>> Mappings { get; init; }

        public abstract string SheetLabel { get; }

        /// <summary>
        /// Builds a new list from the IsRequired flags on every call.
        /// </summary>
        public List<MappingItem<T>> GetRequiredMappings() => Mappings.Where(m => m.IsRequired).ToList();

        public abstract Task<List<T>> GetAll();

        public abstract Task<T?> Find(IDictionary<string, string> rowData);

        public abstract Task<(int added, int edited)> Save(List<T> items);

        public MappingItem<T>? FindMappingByProperty<P>(Expression<Func<T,P>> propertySelector)
        {
            // A selector whose result is converted, such as a value-type member typed as object,
            // wraps the member access in a Convert node, so that node's operand is unwrapped as
            // well.
            var member = (propertySelector.Body as MemberExpression)
                ?? ((propertySelector.Body as UnaryExpression)?.Operand as MemberExpression);

            if (member == null)
            {
                throw new ArgumentException(
                    "The selector must be a member access lambda expression, such as 'x => x.Property'.",
                    nameof(propertySelector));
            }

            var memberInfo = member.Member;
            var propertyInfo = memberInfo as PropertyInfo;

            if (propertyInfo == null)
            {
                throw new ArgumentException(
                    "The selector must access a property.",
                    nameof(propertySelector));
            }
            return Mappings.FirstOrDefault(item =>
            {
                var memberInExportSelector = item.ExportSelector.Body as MemberExpression;

                // Handle the case where the export selector has a cast (e.g. (x => (object)x.Property))
                if (memberInExportSelector == null && item.ExportSelector.Body is UnaryExpression unary)
                {
                    memberInExportSelector = unary.Operand as MemberExpression;
                }

                // Matches by property name only. An export selector that is not a plain or
                // converted member access, such as the customer Pais conditional, is never
                // returned.
                return memberInExportSelector?.Member.Name == propertyInfo.Name;
            });
        }
    }
}

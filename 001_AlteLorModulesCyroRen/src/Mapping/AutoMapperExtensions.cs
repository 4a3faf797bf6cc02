/*
 * Makes a mapping ignore every destination member that AutoMapper reports as unmapped. It finds
 * the already registered map for the same source and destination types through the static Mapper.
 * If no such map exists yet, First throws InvalidOperationException.
 */
using AutoMapper;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace AlteLor.Modules.CyroRen.Mapping
{
    public static class AutoMapperExtensions
    {
        public static IMappingExpression<TSource, TDestination> IgnoreAllNonExisting<TSource, TDestination>
            (this IMappingExpression<TSource, TDestination> expression)
        {
            var sourceType = typeof(TSource);
            var destinationType = typeof(TDestination);

            foreach (var property in Mapper.GetAllTypeMaps().First(x => x.SourceType.Equals(sourceType) && x.DestinationType.Equals(destinationType)).GetUnmappedPropertyNames())
            {
                expression.ForMember(property, opt => opt.Ignore());
            }

            return expression;
        }
    }
}

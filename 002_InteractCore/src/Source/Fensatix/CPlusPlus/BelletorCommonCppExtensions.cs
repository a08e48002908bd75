/*
 * Extension methods that give strings, collections and arrays C++-style member names such as
 * empty, size, find and find_first_of, each forwarding to a .NET member or a short loop without
 * shared state.
 */
namespace Fensatix.Interact.CPlusPlus
{
    using System;
    using System.Collections.Generic;

    public static class BelletorCommonCppExtensions
    {
        public static bool empty( this string subject )
        {
            return (string.IsNullOrEmpty( subject ));
        }

        public static int length( this string subject )
        {
            return (subject.Length);
        }

        public static int size( this string subject )
        {
            return (subject.Length);
        }

        public static int size<T>( this ICollection<T> list )
        {
            return (list.Count);
        }

        /// <summary>
        /// A missing item yields the array length rather than -1, matching end(); for example,
        /// finding c in {a, b} gives 2.
        /// </summary>
        public static int find<T>( this T[] list, T item )
        {
            var index = Array.IndexOf<T>( list, item );
            if( index != -1 )
            {
                return (index);
            }

            return (list.Length);
        }

        public static int end<T>( this T[] list, T item )
        {
            return (list.Length);
        }

        /// <summary>
        /// Returns the first position at or after index holding any character of chars, else -1.
        /// </summary>
        public static int find_first_of( this string subject, string chars, int index )
        {
            for( var i = index; i < subject.Length; i += 1 )
            {
                foreach( var ch in chars )
                {
                    if( subject[i] == ch )
                    {
                        return (i);
                    }
                }
            }

            return (-1);
        }
    }
}

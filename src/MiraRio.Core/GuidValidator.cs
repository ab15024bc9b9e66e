/*
 * Throws an ArgumentException naming the given field when a Guid is empty.
 */
using System;

namespace MiraRio.Core
{
    public class GuidValidator
    {
        public static void ValidateGuid(Guid id, string field)
        {
            if(id == Guid.Empty)
            {
                throw new ArgumentException("El parámetro " + field + " no se especificó");
            }
        }
    }
}

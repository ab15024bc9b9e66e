/*
 * Checks how TagDomain.ConvertFromEntry matches a typed field name against only the list it is
 * given, and how VoucherTypeTranslator reads voucher names and codes.
 */
using System.Collections.Generic;
using MiraRio.Schema;
using Xunit;

namespace MiraRio.Schema.Tests
{
    public class TagDomainTests
    {
        [Fact]
        public void ConvertFromEntry_normalises_case_spaces_dots_and_accents_keeps_other_punctuation_and_searches_only_the_given_list()
        {
            var domain = new List<TagDomain>(TagDomain.JournalMovementFields)
            {
                new TagDomain { Name = "Núm. Movimiento", LoweredName = "nummovimiento", SchemaProperty = "MovementNumber" }
            };
            // Accent, dot and space are normalised away, so the entry matches "nummovimiento".
            Assert.Equal("MovementNumber", TagDomain.ConvertFromEntry("Núm. Movimiento", domain).SchemaProperty);
            // The hyphen is kept, so "Fecha-Pago" matches nothing and the result is null.
            Assert.Null(TagDomain.ConvertFromEntry("Fecha-Pago", TagDomain.JournalFields));
            Assert.Equal("Type", TagDomain.ConvertFromEntry("Tipo de póliza", TagDomain.JournalFields).SchemaProperty);
            // The same entry maps to a different property in each list.
            Assert.Equal("JournalEntryType", TagDomain.ConvertFromEntry("Tipo de póliza", TagDomain.JournalMovementFields).SchemaProperty);
        }

        [Theory]
        [InlineData("Ingreso", VoucherType.I)]
        [InlineData(" E ", VoucherType.E)]
        [InlineData("nada", VoucherType.N)]
        public void VoucherTypeTranslator_reads_names_and_codes(string entry, VoucherType expected)
        {
            Assert.Equal(expected, VoucherTypeTranslator.ConvertFromEntryToVoucherType(entry));
        }
    }
}

/*
 * Reads journal entries and their movements from the accounting SDK for a session, turns them into
 * schema objects and, when asked, expands them into one row per associated UUID. GetJournalEntries
 * probes every origin-system key and journal type with the SDK's range listing and notes which
 * pairs hold records. It then walks each of those listings and keeps the entries that
 * EvaluateJournalRegister accepts. GetJournalEntryMovements reopens each kept entry by Id and
 * walks its movements through EvaluateJournalMovementRegister's account rules. The GetAsociations
 * overloads fill UUID lists from the SDK association object, and the Transform methods copy each
 * row once per UUID; single SDK objects serve as cursors or buffers that each call overwrites.
 */
using SDKCONTPAQNGLib;
using System;
using MiraRio.Schema;
using System.Runtime.InteropServices;
using MiraRio.Core.Schema;

namespace MiraRio.Core
{
    /// <summary>
    /// Implements IJournalEntryService over the SDK. It keeps no fields, so each call builds its
    /// own SDK objects from the session it is given and no state carries between calls.
    /// </summary>
    public class ContpaqLegacyJournalEntryProvider : IJournalEntryService
    {

        /// <summary>
        /// Returns the journal entries matching filter. When the requested fields include the
        /// related-UUID column, the result has one row per associated UUID instead of one row per
        /// entry.
        /// </summary>
        public System.Collections.Generic.List<JournalEntry> GetJournalEntry(MiraRio.Core.Schema.Session session, JournalEntryFilterWindowModel filter)
        {
            var jList = new System.Collections.Generic.List<JournalEntry>();

            jList = GetJournalEntries(session, filter);

            // Association lookups cost one SDK query per entry, so they run only when this column
            // is requested. After expansion, an entry with N UUIDs appears N times, and an entry
            // whose UUIDReferencesList is empty yields no row at all.
            if (filter.Fields.Contains("UUID relacionado póliza"))
            {
                GetAsociations(session, jList);
                return TransformJournalAsociations(jList);
            }

            return jList;
        }

        /// <summary>
        /// Returns the movements of entries matching filter's date, type and number ranges,
        /// filtered by account rules. There are three outcomes: the association column with entry
        /// associations enabled, the association column without them, and no association column,
        /// which gives plain movements.
        /// </summary>
        public System.Collections.Generic.List<MiraRio.Schema.JournalEntryMovement> GetJournalEntryMovement(Schema.Session session, JournalEntryMovementFilterWindowModel filter)
        {
            var jList = new System.Collections.Generic.List<MiraRio.Schema.JournalEntry>();
            var jMovementList = new System.Collections.Generic.List<MiraRio.Schema.JournalEntryMovement>();

            // The movement filter is copied into an entry filter so GetJournalEntries can pick the
            // parent entries; only these four fields carry over.
            var jFilter = new JournalEntryFilterWindowModel();
            jFilter.DateRangeFilter = filter.DateRangeFilter;
            jFilter.JournalEntryTypeCode = filter.JournalEntryTypeCode;
            jFilter.Fields = filter.Fields;
            jFilter.NumberRangeFilter = filter.NumberRangeFilter;

            jList = GetJournalEntries(session, jFilter);

            if (filter.EnableJournalAsociations && filter.Fields.Contains("UUID relacionado movimiento"))
            {
                // Entry associations load before movements are built because each movement copies
                // its entry's '|'-joined UUIDReferences into JournalEntryUUIDReferences. The
                // movement lookup that follows fills each movement's own list for the priority
                // transform.
                GetAsociations(session, jList);
                jMovementList = GetJournalEntryMovements(session, filter, jList);
                GetAsociations(session, jMovementList);
                return TransformJournalMovementAsociationsWithPriority(jMovementList, filter.EnableJournalAsociations);
            }

            if (!filter.EnableJournalAsociations && filter.Fields.Contains("UUID relacionado movimiento"))
            {
                // Only the movements' own associations are loaded here, and the result has one row
                // per movement UUID.
                jMovementList = GetJournalEntryMovements(session, filter, jList);
                GetAsociations(session, jMovementList);
                return TransformJournalMovementAsociations(jMovementList);
            }


            // Without the association column no UUID lookup runs, and there is one row per SDK
            // movement that passed the account rule.
            jMovementList = GetJournalEntryMovements(session, filter, jList);
            return jMovementList;
        }

        /// <summary>
        /// Collects entries in two passes over the SDK listing by origin system, type and date
        /// range. The first pass counts records for each origin/type pair, and the second walks
        /// each non-empty pair, keeping the entries ShouldAdd accepts. Results come out grouped by
        /// origin key in list order, then by type, with no sort or de-duplication.
        /// </summary>
        public System.Collections.Generic.List<JournalEntry> GetJournalEntries(MiraRio.Core.Schema.Session session, JournalEntryFilterWindowModel filter)
        {
            // tSdkPoliza acts as the listing cursor: Numero, Fecha and Tipo read later belong to
            // whichever record the last navigation call reached. aSdkTipoPoliza is a single buffer
            // that is refilled for each accepted entry.
            ITSdkPoliza tSdkPoliza = new TSdkPoliza();
            TSdkTipoPoliza aSdkTipoPoliza = new TSdkTipoPoliza();

            tSdkPoliza.setSesion(session.LegacySession);

            var initialDate = filter.DateRangeFilter.InitialDate;
            var finalDate = filter.DateRangeFilter.FinalDate;
            // The type code is tested as text against "0" here and as a number further down, so 0
            // means every type in both places.
            var journalEntryTypeCode = filter.JournalEntryTypeCode.ToString();
            var initialNumber = filter.NumberRangeFilter.InitialNumber;
            var finalNumber = filter.NumberRangeFilter.FinalNumber;

            var whereToFind = new System.Collections.Generic.List<Search>();
            var journalEntries = new System.Collections.Generic.List<JournalEntry>();
            // Every key here is tried with every journal type. With type code 0 and five
            // configured types, the first pass makes 23 × 5 = 115 listing calls.
            var originSystemList = new System.Collections.Generic.List<string>(){
                 "1", "3", "4", "5", "6", "7", "9", "10", "11", "12"
                 , "101", "201", "202", "203", "204", "205", "206", "207", "300", "301", "302", "303", "401"
            };

            System.Collections.Generic.List<string> journalTypes = new System.Collections.Generic.List<string>();

            //Creating a list of journal entry types to search for when we don't have a journal entry type to search by
            if (journalEntryTypeCode.Equals("0"))
            {
                // A code of 0 takes every configured type number; any other code is searched alone
                // in its string form, for example 3 becomes "3".
                foreach (var t in JournalAndMovementsConfiguration.JournalTypes)
                {
                    journalTypes.Add(t.Number.ToString());
                }
            }
            else
            {
                journalTypes.Add(journalEntryTypeCode);
            }

            //Starting the search to determine where each one of the journal entries might be to guarantee that our search is colateral
            originSystemList.ForEach(originSystem =>
            {
                journalTypes.ForEach(type =>
                {
                    // A pair is kept only when the listing reports a hit and a nonzero record
                    // count; that count becomes the loop bound when the pair is walked.
                    int found = tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaListado(originSystem, type, initialDate, finalDate);
                    if (found > 0)
                    {
                        int numRegistros = tSdkPoliza.consultaPolizasPorSistOrigenRango_getNumRegistros();
                        if (numRegistros != 0)
                        {
                            whereToFind.Add(
                                new Search
                                {
                                    OriginSystemKey = originSystem,
                                    RecordsQuantity = numRegistros,
                                    JournalType = type
                                }
                            );
                        }
                    }
                }
                );
            }
            );


            //Search by date and order
            whereToFind.ForEach(candidateRange =>
            {
                // ShouldAdd sets this when a record lies past the final date or, for a typed
                // search, past the final number. It ends the walk of the current pair only, not of
                // the remaining pairs.
                bool exceededFinalDate = false;
                // The listing is run again so the cursor points at this pair's result set, because
                // the first pass left it on the last probed pair.
                tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaListado(candidateRange.OriginSystemKey, candidateRange.JournalType, initialDate, finalDate);
                // With a specific type, the number range can rule out a whole pair before it is
                // walked, using the first and last records as the pair's bounds.
                if (filter.JournalEntryTypeCode > 0)
                {
                    //Evaluates list
                    tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaPrimero();
                    // Example: FinalNumber 50 and a first record numbered 60 skip the pair. The
                    // return only leaves this lambda, so the next pair is still searched.
                    if (filter.NumberRangeFilter.FinalNumber < tSdkPoliza.Numero)
                    {
                        return;
                    }

                    tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaUltimo();
                    // Example: InitialNumber 20 and a last record numbered 10 skip the pair.
                    if (filter.NumberRangeFilter.InitialNumber > tSdkPoliza.Numero)
                    {
                        return;
                    }

                    // Moves the cursor back to the first record, since buscaUltimo left it at the
                    // end. The walk below checks that record, then makes RecordsQuantity − 1
                    // buscaSiguiente calls, checking each record with ShouldAdd.
                    tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaPrimero();
                    if (filter.NumberRangeFilter.InitialNumber > tSdkPoliza.Numero)
                    {

                        exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                        if (!exceededFinalDate)
                        {
                            // Starts at 1 because the first record was already checked; with
                            // RecordsQuantity 4, this makes three buscaSiguiente calls.
                            for (var i = 1; i < candidateRange.RecordsQuantity; i++)
                            {
                                tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaSiguiente();
                                exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                                if (exceededFinalDate)
                                {
                                    break;
                                }
                            }
                        }

                    }
                    else
                    {
                        exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                        if (!exceededFinalDate)
                        {
                            for (var i = 1; i < candidateRange.RecordsQuantity; i++)
                            {
                                tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaSiguiente();
                                exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                                if (exceededFinalDate)
                                {
                                    break;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Without a positive type, the walk starts straight at the first record.
                    // EvaluateJournalRegister then checks only the final date, so every record up
                    // to the first one past that date is added.
                    tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaPrimero();
                    exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                    if (!exceededFinalDate)
                    {
                        for (var i = 1; i < candidateRange.RecordsQuantity; i++)
                        {
                            tSdkPoliza.consultaPolizasPorSistOrigenRango_buscaSiguiente();
                            exceededFinalDate = ShouldAdd(journalEntries, filter, tSdkPoliza, aSdkTipoPoliza);
                            if (exceededFinalDate)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            );

            return journalEntries;
        }

        /// <summary>
        /// Builds movement rows for the given entries. Each entry is reopened by Id, its movements
        /// are read one at a time into a shared movement buffer, and each is checked against the
        /// account filter. Each accepted movement carries its parent's date, type name, number,
        /// Guid and UUIDReferences.
        /// </summary>
        public System.Collections.Generic.List<MiraRio.Schema.JournalEntryMovement> GetJournalEntryMovements(MiraRio.Core.Schema.Session session, JournalEntryMovementFilterWindowModel filter, System.Collections.Generic.List<MiraRio.Schema.JournalEntry> journalEntries)
        {
            var sesion = session.LegacySession;
            ITSdkPoliza tSdkPoliza = new TSdkPoliza();
            ITSdkPoliza tSdkPoliza2 = new TSdkPoliza();
            TSdkMovimientoPoliza tSdkPolizaMovement = new TSdkMovimientoPoliza();
            TSdkTipoPoliza tSDkTipoPoliza = new TSdkTipoPoliza();
            TSdkCuenta tSdkCuenta = new TSdkCuenta();

            tSdkCuenta.setSesion(sesion);
            tSdkPoliza.setSesion(sesion);
            tSdkPoliza2.setSesion(sesion);
            tSdkPolizaMovement.setSesion(sesion);
            // The movement object gets its own account object. Account type checks use tSdkCuenta
            // instead, which is repositioned by IdCuenta for each movement.
            tSdkPolizaMovement.setSdkCuenta(new TSdkCuenta());

            var journalEntryMovements = new System.Collections.Generic.List<MiraRio.Schema.JournalEntryMovement>();

            //For each jornal entry id we have we are going to find its associated movements
            foreach (var entry in journalEntries)
            {
                // Reopens the entry through a second object by the Id stored when it was listed,
                // so the movement reads do not depend on any listing cursor.
                tSdkPoliza2.buscaPorId(entry.Id);
                // Fills tSdkPolizaMovement with the first movement. A result above zero means a
                // movement exists; otherwise the entry adds no rows.
                var hasFirstMovement = tSdkPoliza2.getMovimientoPrimero(tSdkPolizaMovement);

                // Loads the movement's account so EvaluateJournalMovementRegister can compare its
                // Tipo. It has to follow each movement read, because the buffer holds the current
                // movement's IdCuenta.
                tSdkCuenta.buscaPorId(tSdkPolizaMovement.IdCuenta);

                if (hasFirstMovement > 0)
                {
                    bool exceedSearchConditions = false;
                    MiraRio.Schema.JournalEntryMovement jMovementEntry = new MiraRio.Schema.JournalEntryMovement();

                    // KeepLooking only skips this movement; ValidResult maps it to a row.
                    var evaluation = EvaluateJournalMovementRegister(tSdkPolizaMovement, tSdkCuenta, filter);
                    switch (evaluation)
                    {
                        case SearchRuleResult.KeepLooking:
                            break;
                        case SearchRuleResult.StopLooking:
                            exceedSearchConditions = true;
                            break;
                        case SearchRuleResult.ValidResult:
                            // The amount goes to Credits for an abono and to Debits for a cargo,
                            // and the other side stays zero. For example, Importe 1160 as an abono
                            // gives Credits 1160 and Debits 0.
                            jMovementEntry = new MiraRio.Schema.JournalEntryMovement()
                            {
                                Guid = tSdkPolizaMovement.Guid,
                                Date = entry.Date,
                                JournalEntryType = entry.Type,
                                JournalEntryNumber = entry.Number,
                                MovementNumber = tSdkPolizaMovement.NumMovto,
                                Account = tSdkPolizaMovement.CodigoCuenta,
                                Credits = (tSdkPolizaMovement.TipoMovto == ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_ABONO) ? tSdkPolizaMovement.Importe : Decimal.Zero,
                                Debits = (tSdkPolizaMovement.TipoMovto == ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_CARGO) ? tSdkPolizaMovement.Importe : Decimal.Zero,

                                Id = tSdkPolizaMovement.Id,
                                JournalEntryGuid = entry.Guid,
                                JournalEntryMovementGuid = tSdkPolizaMovement.Guid,
                                JournalEntryUUIDReferences = entry.UUIDReferences,
                            };
                            journalEntryMovements.Add(jMovementEntry);
                            break;
                    }


                    if (exceedSearchConditions)
                    {
                        break;
                    }

                    // Each call overwrites the same buffer with the next movement, so the row must
                    // be built before the following read. The loop ends once the SDK returns zero
                    // or below.
                    while (tSdkPoliza2.getMovimientoSiguiente(tSdkPolizaMovement) > 0 && !exceedSearchConditions)
                    {

                        // Repositions the account for the newly read movement, the same as for the
                        // first one.
                        tSdkCuenta.buscaPorId(tSdkPolizaMovement.IdCuenta);

                        var evaluationWhile = EvaluateJournalMovementRegister(tSdkPolizaMovement, tSdkCuenta, filter);

                        switch (evaluationWhile)
                        {
                            case SearchRuleResult.KeepLooking:
                                break;
                            case SearchRuleResult.StopLooking:
                                exceedSearchConditions = true;
                                break;
                            case SearchRuleResult.ValidResult:
                                jMovementEntry = new MiraRio.Schema.JournalEntryMovement()
                                {
                                    Guid = tSdkPolizaMovement.Guid,
                                    Date = entry.Date,
                                    JournalEntryType = entry.Type,
                                    JournalEntryNumber = entry.Number,
                                    MovementNumber = tSdkPolizaMovement.NumMovto,
                                    Account = tSdkPolizaMovement.CodigoCuenta,
                                    Credits = (tSdkPolizaMovement.TipoMovto == ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_ABONO) ? tSdkPolizaMovement.Importe : Decimal.Zero,
                                    Debits = (tSdkPolizaMovement.TipoMovto == ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_CARGO) ? tSdkPolizaMovement.Importe : Decimal.Zero,

                                    Id = tSdkPolizaMovement.Id,
                                    JournalEntryGuid = entry.Guid,
                                    JournalEntryMovementGuid = tSdkPolizaMovement.Guid,
                                    JournalEntryUUIDReferences = entry.UUIDReferences,
                                };
                                journalEntryMovements.Add(jMovementEntry);
                                break;
                        }
                    }
                }

            }

            return journalEntryMovements;
        }

        /// <summary>
        /// Overwrites UUIDReferencesList and UUIDReferences ('|'-joined) on each entry with the
        /// associations found by its Guid. The same SDK object is reused for every lookup.
        /// </summary>
        private void GetAsociations(Schema.Session session, System.Collections.Generic.List<JournalEntry> journalEntries)
        {
            var sesion = session.LegacySession;
            ITSdkAsocCFDI cfdisdk = new TSdkAsocCFDI();
            cfdisdk.setSesion(sesion);

            journalEntries.ForEach(je =>
            {
                // One lookup feeds both properties, so they are read right after buscaPorGuid and
                // before the next entry's lookup replaces the result.
                cfdisdk.buscaPorGuid(je.Guid.ToString());
                je.UUIDReferencesList = cfdisdk.getListaAsociaciones();
                je.UUIDReferences = cfdisdk.getAsociaciones();
            });
        }

        /// <summary>
        /// Movement version of the lookup. It fills only UUIDReferencesList and leaves the
        /// movement's UUIDReferences string unchanged; the Transform methods read the list.
        /// </summary>
        private void GetAsociations(Schema.Session session, System.Collections.Generic.List<JournalEntryMovement> journalEntryMovements)
        {
            var sesion = session.LegacySession;
            ITSdkAsocCFDI cfdisdk = new TSdkAsocCFDI();
            cfdisdk.setSesion(sesion);

            journalEntryMovements.ForEach(je =>
            {
                cfdisdk.buscaPorGuid(je.Guid.ToString());
                je.UUIDReferencesList = cfdisdk.getListaAsociaciones();
            });
        }

        private System.Collections.Generic.List<JournalEntryMovement> GetMockInfo()
        {
            var movement = new JournalEntryMovement()
            {
                Date = "2018/07/15",
                JournalEntryType = "Ingreso",
                JournalEntryNumber = 1,
                MovementNumber = 0,
                Account = "some account",
                Debits = 0,
                Credits = 1160,
                JournalEntryMovementUUIDReferences = "7b49a9af-e2a6-40dc-a343-80e864ec559a",
                Id = 1,
                JournalEntryGuid = Guid.NewGuid().ToString(),
                JournalEntryMovementGuid = Guid.NewGuid().ToString(),
                JournalEntryUUIDReferences = "7b49a9af-e2a6-40dc-a343-80e864ec559a",

            };
            var movement2 = new JournalEntryMovement()
            {
                Date = "2018/07/15",
                JournalEntryType = "Ingreso",
                JournalEntryNumber = 1,
                MovementNumber = 1,
                Account = "other account",
                Debits = 1160,
                Credits = 0,
                JournalEntryMovementUUIDReferences = "7b49a9af-e2a6-40dc-a343-80e864ec559a",
                Id = 2,
                JournalEntryGuid = Guid.NewGuid().ToString(),
                JournalEntryMovementGuid = Guid.NewGuid().ToString(),
                JournalEntryUUIDReferences = "7b49a9af-e2a6-40dc-a343-80e864ec559a",
            };

            var list = new System.Collections.Generic.List<JournalEntryMovement>() { movement, movement2 };
            return list;
        }

        /// <summary>
        /// Decides whether a movement's account passes filter. Todas accepts everything,
        /// SeleccionRango compares the account code as a string against the range, and any other
        /// option compares its numeric value with the account's Tipo. A movement that fails is
        /// skipped rather than ending the search.
        /// </summary>
        private SearchRuleResult EvaluateJournalMovementRegister(ITSdkMovimientoPoliza tsdkPolizaMovementResult, ITSdkCuenta tSdkCuenta, JournalEntryMovementFilterWindowModel filter)
        {

            if (filter.AccountType == MiraRio.Schema.AccountingAccountOptions.Todas)
            {
                return SearchRuleResult.ValidResult;
            }

            if (filter.AccountType == MiraRio.Schema.AccountingAccountOptions.SeleccionRango)
            {
                // With equal bounds only an exact match passes; a range of "1100" to "1100"
                // accepts only code "1100".
                if (filter.AccountingAccountRangeFilter.InitialAccount == filter.AccountingAccountRangeFilter.FinalAccount)
                {
                    if (string.Compare(filter.AccountingAccountRangeFilter.InitialAccount, tsdkPolizaMovementResult.CodigoCuenta) == 0)
                    {
                        return SearchRuleResult.ValidResult;
                    }
                }
                else
                {
                    // Otherwise the code must fall within Initial ≤ code ≤ Final under
                    // string.Compare, which orders text rather than numbers. With a range of "100"
                    // to "200", code "1500" passes because it sorts between them as text.
                    if (string.Compare(filter.AccountingAccountRangeFilter.InitialAccount, tsdkPolizaMovementResult.CodigoCuenta) <= 0)
                    {
                        if (!(string.Compare(filter.AccountingAccountRangeFilter.FinalAccount, tsdkPolizaMovementResult.CodigoCuenta) < 0))
                        {
                            return SearchRuleResult.ValidResult;
                        }
                    }
                }
            }
            else
            {
                // The filter option's underlying integer must equal the SDK account type's
                // integer; the two enums are linked only through these values.
                if ((int)filter.AccountType == (int)tSdkCuenta.Tipo)
                {
                    return SearchRuleResult.ValidResult;
                }
            }

            // Also reached when a range check fails, so an out-of-range movement is skipped and
            // the walk continues.
            return SearchRuleResult.KeepLooking;

        }

        /// <summary>
        /// Classifies the listing record under the cursor. A record past the final date stops the
        /// walk. With a positive type code, a record of another type is skipped, one above
        /// FinalNumber stops the walk, one within the number range is kept and one below
        /// InitialNumber is skipped. Without a type code, every record on or before the final date
        /// is kept.
        /// </summary>
        private SearchRuleResult EvaluateJournalRegister(ITSdkPoliza tsdkPolizaResult, JournalEntryFilterWindowModel filter)
        {
            if (tsdkPolizaResult.Fecha.CompareTo(filter.DateRangeFilter.FinalDate) > 0)
            {
                return SearchRuleResult.StopLooking;
            }

            if (filter.JournalEntryTypeCode > 0)
            {
                if (!((int)tsdkPolizaResult.Tipo == filter.JournalEntryTypeCode))
                {
                    return SearchRuleResult.KeepLooking;
                }

                // Worked example with a number range of 1 to 10: Numero 12 stops, Numero 5 is kept
                // and Numero 0 is skipped.
                if (tsdkPolizaResult.Numero > filter.NumberRangeFilter.FinalNumber)
                {
                    return SearchRuleResult.StopLooking;
                }

                if (!(tsdkPolizaResult.Numero < filter.NumberRangeFilter.InitialNumber))
                {
                    return SearchRuleResult.ValidResult;
                }
                else if (tsdkPolizaResult.Numero < filter.NumberRangeFilter.InitialNumber)
                {
                    return SearchRuleResult.KeepLooking;
                }
            }


            return SearchRuleResult.ValidResult;
        }

        /// <summary>
        /// Runs EvaluateJournalRegister on the cursor's current record, appends the record when it
        /// is valid, and tells the caller whether to stop walking this listing. It returns true
        /// only for StopLooking; a skipped record returns false, so the walk goes on.
        /// </summary>
        private bool ShouldAdd(System.Collections.Generic.List<JournalEntry> journalEntries, JournalEntryFilterWindowModel filter, ITSdkPoliza sdkJournalEntry, TSdkTipoPoliza sdkJournalType)
        {
            bool exceedFinalDate = false;
            var journalRegisterResult = EvaluateJournalRegister(sdkJournalEntry, filter);

            switch (journalRegisterResult)
            {
                case SearchRuleResult.KeepLooking:
                    break;
                case SearchRuleResult.StopLooking:
                    exceedFinalDate = true;
                    break;
                case SearchRuleResult.ValidResult:
                    // Fills the shared type buffer from this entry before mapping, so Type gets
                    // this entry's type name and not the previous entry's.
                    sdkJournalEntry.getTipoPoliza(sdkJournalType);
                    AddJournalEntry(journalEntries, sdkJournalEntry, sdkJournalType);
                    break;
            }

            return exceedFinalDate;
        }

        /// <summary>
        /// Maps the SDK entry's current fields plus the type name into a new JournalEntry and
        /// appends it. UUIDReferences is not set here; GetAsociations fills it later when asked.
        /// </summary>
        private void AddJournalEntry(System.Collections.Generic.List<JournalEntry> journalEntries, ITSdkPoliza sdkJournalEntry, TSdkTipoPoliza sdkJournalType)
        {
            var jEntry = new MiraRio.Schema.JournalEntry()
            {
                Id = sdkJournalEntry.Id,
                Type = sdkJournalType.Nombre,
                Adjust = sdkJournalEntry.Ajuste,
                AsocReference = sdkJournalEntry.ReferenciaAsoc,
                Concept = sdkJournalEntry.Concepto,
                Credits = sdkJournalEntry.Abonos,
                Date = sdkJournalEntry.Fecha.ToString("dd/MM/yyyy"),
                Debits = sdkJournalEntry.Cargos,
                DiaryCode = sdkJournalEntry.CodigoDiario,
                FiscalYear = sdkJournalEntry.Ejercicio,
                Guid = sdkJournalEntry.Guid,
                IVAControlNumberOfMovements = sdkJournalEntry.NumeroMovtosControlIVA,
                JournalEntryDiary = sdkJournalEntry.Diario,
                LastErrorMessage = sdkJournalEntry.UltimoMsjError,
                Number = sdkJournalEntry.Numero,
                NumberOfMovements = sdkJournalEntry.NumeroMovtos,
                Period = sdkJournalEntry.Periodo,
                Printed = sdkJournalEntry.Impresa,
                User = sdkJournalEntry.Usuario
            };
            journalEntries.Add(jEntry);
        }


        /// <summary>
        /// Expands entries into one copy per element of UUIDReferencesList, and each copy holds
        /// that element's string in UUIDReferences. An entry with two associated UUIDs becomes two
        /// rows that differ only in UUIDReferences; the list itself is not carried into the copies.
        /// </summary>
        private System.Collections.Generic.List<JournalEntry> TransformJournalAsociations(System.Collections.Generic.List<JournalEntry> journalEntries)
        {
            var newJournalEntries = new System.Collections.Generic.List<JournalEntry>();

            journalEntries.ForEach(journalEntry =>
            {
                var uuidRefreneces = journalEntry.UUIDReferencesList;
                foreach (var uuidItem in uuidRefreneces)
                {
                    var newJournalEntry = new JournalEntry()
                    {
                        Id = journalEntry.Id,
                        Type = journalEntry.Type,
                        Adjust = journalEntry.Adjust,
                        AsocReference = journalEntry.AsocReference,
                        Concept = journalEntry.Concept,
                        Credits = journalEntry.Credits,
                        Date = journalEntry.Date,
                        Debits = journalEntry.Debits,
                        DiaryCode = journalEntry.DiaryCode,
                        FiscalYear = journalEntry.FiscalYear,
                        Guid = journalEntry.Guid,
                        IVAControlNumberOfMovements = journalEntry.IVAControlNumberOfMovements,
                        JournalEntryDiary = journalEntry.JournalEntryDiary,
                        LastErrorMessage = journalEntry.LastErrorMessage,
                        Number = journalEntry.Number,
                        NumberOfMovements = journalEntry.NumberOfMovements,
                        Period = journalEntry.Period,
                        Printed = journalEntry.Printed,
                        User = journalEntry.User,
                        UUIDReferences = uuidItem.ToString()
                    };
                    newJournalEntries.Add(
                        newJournalEntry
                        );
                }

            });

            return newJournalEntries;
        }

        private System.Collections.Generic.List<JournalEntryMovement> TransformJournalAsociations(System.Collections.Generic.List<JournalEntryMovement> journalEntryMovements)
        {
            var newJournalEntryMovements = new System.Collections.Generic.List<JournalEntryMovement>();

            journalEntryMovements.ForEach(journalEntryMovement =>
            {
                var uuidRefreneces = journalEntryMovement.JournalEntryUUIDReferences.Split('|');
                foreach (var uuidItem in uuidRefreneces)
                {
                    var newJournalEntryMovement = new JournalEntryMovement
                    {
                        Guid = journalEntryMovement.Guid,
                        Date = journalEntryMovement.Date,
                        JournalEntryType = journalEntryMovement.JournalEntryType,
                        JournalEntryNumber = journalEntryMovement.JournalEntryNumber,
                        MovementNumber = journalEntryMovement.MovementNumber,
                        Account = journalEntryMovement.Account,
                        Credits = journalEntryMovement.Credits,
                        Debits = journalEntryMovement.Debits,
                        Id = journalEntryMovement.Id,
                        JournalEntryGuid = journalEntryMovement.JournalEntryGuid,
                        JournalEntryMovementGuid = journalEntryMovement.JournalEntryMovementGuid,
                        UUIDReferences = string.Empty,
                        JournalEntryMovementUUIDReferences = journalEntryMovement.JournalEntryMovementUUIDReferences,
                        JournalEntryUUIDReferences = uuidItem,
                    };
                    newJournalEntryMovements.Add(
                        newJournalEntryMovement
                        );
                }
            });

            return newJournalEntryMovements;
        }

        /// <summary>
        /// Expands movements into one row per element of their own UUIDReferencesList, placed in
        /// UUIDReferences. JournalEntryUUIDReferences is cleared so each row shows only the
        /// movement's own association.
        /// </summary>
        private System.Collections.Generic.List<JournalEntryMovement> TransformJournalMovementAsociations(System.Collections.Generic.List<JournalEntryMovement> journalEntryMovements)
        {
            var newJournalEntryMovements = new System.Collections.Generic.List<JournalEntryMovement>();

            journalEntryMovements.ForEach(journalEntryMovement =>
            {
                var uuidRefreneces = journalEntryMovement.UUIDReferencesList;
                foreach (var uuidItem in uuidRefreneces)
                {
                    var newJournalEntryMovement = new JournalEntryMovement
                    {
                        Guid = journalEntryMovement.Guid,
                        Date = journalEntryMovement.Date,
                        JournalEntryType = journalEntryMovement.JournalEntryType,
                        JournalEntryNumber = journalEntryMovement.JournalEntryNumber,
                        MovementNumber = journalEntryMovement.MovementNumber,
                        Account = journalEntryMovement.Account,
                        Credits = journalEntryMovement.Credits,
                        Debits = journalEntryMovement.Debits,
                        Id = journalEntryMovement.Id,
                        JournalEntryGuid = journalEntryMovement.JournalEntryGuid,
                        JournalEntryMovementGuid = journalEntryMovement.JournalEntryMovementGuid,
                        UUIDReferences = uuidItem.ToString(),
                        JournalEntryMovementUUIDReferences = journalEntryMovement.JournalEntryMovementUUIDReferences,
                        JournalEntryUUIDReferences = string.Empty,
                    };
                    newJournalEntryMovements.Add(
                        newJournalEntryMovement
                        );
                }
            });

            return newJournalEntryMovements;
        }

        /// <summary>
        /// Expands movements, preferring their own UUIDs. A movement with its own associations
        /// gives one row per UUID in UUIDReferences. A movement without them falls back to its
        /// entry's UUIDs when displayMovements is set; otherwise it gives a single row with both
        /// UUID fields empty.
        /// </summary>
        private System.Collections.Generic.List<JournalEntryMovement> TransformJournalMovementAsociationsWithPriority(System.Collections.Generic.List<JournalEntryMovement> journalEntryMovements, bool displayMovements)
        {
            var newJournalEntryMovements = new System.Collections.Generic.List<JournalEntryMovement>();

            journalEntryMovements.ForEach(journalEntryMovement =>
            {
                var uuidReferences = journalEntryMovement.UUIDReferencesList;
                // A list holding exactly one empty string marks a movement with no association. An
                // empty list, or one with several elements, takes the else branch, where an empty
                // list produces no rows.
                if (uuidReferences.Length == 1 && string.IsNullOrEmpty(uuidReferences.GetValue(0).ToString()))
                {
                    if (displayMovements)
                    {
                        // That case falls back to the entry's '|'-separated UUIDs, one row each, shown as
                        // the movement's UUID.
                        var journalUUIDItems = journalEntryMovement.JournalEntryUUIDReferences.Split('|');
                        // Example: "a|b" gives two rows. An empty entry string splits into one
                        // empty element, so the movement still gives one row, with empty UUID
                        // fields.
                        foreach (var uuidItem in journalUUIDItems)
                        {
                            var newJournalEntryMovement = new JournalEntryMovement
                            {
                                Guid = journalEntryMovement.Guid,
                                Date = journalEntryMovement.Date,
                                JournalEntryType = journalEntryMovement.JournalEntryType,
                                JournalEntryNumber = journalEntryMovement.JournalEntryNumber,
                                MovementNumber = journalEntryMovement.MovementNumber,
                                Account = journalEntryMovement.Account,
                                Credits = journalEntryMovement.Credits,
                                Debits = journalEntryMovement.Debits,
                                Id = journalEntryMovement.Id,
                                JournalEntryGuid = journalEntryMovement.JournalEntryGuid,
                                JournalEntryMovementGuid = journalEntryMovement.JournalEntryMovementGuid,
                                UUIDReferences = uuidItem,
                                JournalEntryMovementUUIDReferences = journalEntryMovement.JournalEntryMovementUUIDReferences,
                                JournalEntryUUIDReferences = uuidItem,
                            };
                            newJournalEntryMovements.Add(
                                newJournalEntryMovement
                                );
                        }
                    }
                    else
                    {
                        // Copies the movement once with both UUID columns blank, so it still
                        // appears in the output.
                        var newJournalEntryMovement = new JournalEntryMovement
                        {
                            Guid = journalEntryMovement.Guid,
                            Date = journalEntryMovement.Date,
                            JournalEntryType = journalEntryMovement.JournalEntryType,
                            JournalEntryNumber = journalEntryMovement.JournalEntryNumber,
                            MovementNumber = journalEntryMovement.MovementNumber,
                            Account = journalEntryMovement.Account,
                            Credits = journalEntryMovement.Credits,
                            Debits = journalEntryMovement.Debits,
                            Id = journalEntryMovement.Id,
                            JournalEntryGuid = journalEntryMovement.JournalEntryGuid,
                            JournalEntryMovementGuid = journalEntryMovement.JournalEntryMovementGuid,
                            UUIDReferences = string.Empty,
                            JournalEntryMovementUUIDReferences = journalEntryMovement.JournalEntryMovementUUIDReferences,
                            JournalEntryUUIDReferences = string.Empty,
                        };
                        newJournalEntryMovements.Add(
                            newJournalEntryMovement
                            );
                    }
                }
                else
                {
                    // Each row takes one movement UUID and clears the entry column; a movement
                    // with two UUIDs gives two rows.
                    foreach (var uuidItem in uuidReferences)
                    {
                        var newJournalEntryMovement = new JournalEntryMovement
                        {
                            Guid = journalEntryMovement.Guid,
                            Date = journalEntryMovement.Date,
                            JournalEntryType = journalEntryMovement.JournalEntryType,
                            JournalEntryNumber = journalEntryMovement.JournalEntryNumber,
                            MovementNumber = journalEntryMovement.MovementNumber,
                            Account = journalEntryMovement.Account,
                            Credits = journalEntryMovement.Credits,
                            Debits = journalEntryMovement.Debits,
                            Id = journalEntryMovement.Id,
                            JournalEntryGuid = journalEntryMovement.JournalEntryGuid,
                            JournalEntryMovementGuid = journalEntryMovement.JournalEntryMovementGuid,
                            UUIDReferences = uuidItem.ToString(),
                            JournalEntryMovementUUIDReferences = journalEntryMovement.JournalEntryMovementUUIDReferences,
                            JournalEntryUUIDReferences = string.Empty,
                        };
                        newJournalEntryMovements.Add(
                            newJournalEntryMovement
                            );
                    }

                }
            });

            return newJournalEntryMovements;
        }
    }
}

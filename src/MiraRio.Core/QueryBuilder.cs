using MiraRio.Schema;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRio.Core
{
	/// <summary>
	/// Holds no state, so any method can be called in any order and from any thread without setup.
	/// </summary>
	public class QueryBuilder
	{
		/// <summary>
		/// Returns a single set rather than a list; Guid.ToString() yields the hyphenated
		/// 36-character lowercase form, so the stored UUID text has to match that form.
		/// </summary>
		public static QuerySet GetQueryByUUID(Guid uuid)
		{
			return new QueryBasicSet()
			{
				C = TagDomain.GetByName("UUID", TagDomain.DocumentFields).Name,
				V = new List<string> { uuid.ToString() },
				O = 0
			};
		}
		/// <summary>
		/// Matches a document by three exact-match sets in the order Serie, Folio, TipoComprobante;
		/// the voucher type is sent as its enum member name.
		/// </summary>
		public static List<QuerySet> GetQueryBySeriesNumberType(string serie, string number, VoucherType vt)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					// Only the series goes through Uri.EscapeDataString, which turns a space into
					// %20; the folio number and the type name are sent unchanged.
					C = TagDomain.GetByName("Serie", TagDomain.DocumentFields).Name,
					V = new List<string> { Uri.EscapeDataString(serie) },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Folio", TagDomain.DocumentFields).Name,
					V = new List<string> { number },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
					V = new List<string> { vt.ToString() },
					O = 0,
				}
			};
		}

		/// <summary>
		/// Mixes one document-level set (UUID) with seven concept-level sets, so a caller can pin
		/// one concept line of a given document; every value is passed as given, including null or
		/// empty strings.
		/// </summary>
		public static List<QuerySet> GetQueryByUUIDConceptKey(
			Guid uuid,
			string cantidad, 
			string noIdProd, 
			string descripcion,
			string valorunitario, 
			string importe, 
			string claveprodserv,
			string claveunidad)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					// The UUID column is resolved from DocumentFields, while the seven sets after
					// it use ConceptFields.
					C = TagDomain.GetByName("UUID", TagDomain.DocumentFields).Name,
					V = new List<string> { uuid.ToString() },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Cantidad", TagDomain.ConceptFields).Name,
					V = new List<string> { cantidad },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("NoIdentificacion", TagDomain.ConceptFields).Name,
					V = new List<string> { noIdProd },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Descripcion", TagDomain.ConceptFields).Name,
					V = new List<string> { descripcion },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ValorUnitario", TagDomain.ConceptFields).Name,
					V = new List<string> { valorunitario },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Importe", TagDomain.ConceptFields).Name,
					V = new List<string> { importe },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ProductoServicio", TagDomain.ConceptFields).Name,
					V = new List<string> { claveprodserv },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ClaveUnidad", TagDomain.ConceptFields).Name,
					V = new List<string> { claveunidad },
					O = 0,
				}
			};
		}

		/// <summary>
		/// Has the same seven concept sets as GetQueryByUUIDConceptKey, but identifies the document
		/// by series, folio and voucher type instead of UUID; Serie is escaped here too.
		/// </summary>
		public static List<QuerySet> GetQueryBySeriesNumberTypeConceptKey(
			string serie, 
			string number, 
			VoucherType vt,
			string cantidad,
			string noIdProd, 
			string descripcion, 
			string valorunitario, 
			string importe, 
			string claveprodserv, 
			string claveunidad)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Serie", TagDomain.DocumentFields).Name,
					V = new List<string> { Uri.EscapeDataString(serie) },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Folio", TagDomain.DocumentFields).Name,
					V = new List<string> { number },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
					V = new List<string> { vt.ToString() },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Cantidad", TagDomain.ConceptFields).Name,
					V = new List<string> { cantidad },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("NoIdentificacion", TagDomain.ConceptFields).Name,
					V = new List<string> { noIdProd },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Descripcion", TagDomain.ConceptFields).Name,
					V = new List<string> { descripcion },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ValorUnitario", TagDomain.ConceptFields).Name,
					V = new List<string> { valorunitario },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Importe", TagDomain.ConceptFields).Name,
					V = new List<string> { importe },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ProductoServicio", TagDomain.ConceptFields).Name,
					V = new List<string> { claveprodserv },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("ClaveUnidad", TagDomain.ConceptFields).Name,
					V = new List<string> { claveunidad },
					O = 0,
				}
			};
		}
		/// <summary>
		/// Builds a two-set lookup of one concept by its identification number inside the document
		/// with the given UUID.
		/// </summary>
		public static List<QuerySet> GetQueryByUUIDDocumentNoIdentificacionProd(
			Guid uuid, 
			string noIdProd)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("UUID", TagDomain.DocumentFields).Name,
					V = new List<string> { uuid.ToString() },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("NoIdentificacion", TagDomain.ConceptFields).Name,
					V = new List<string> { noIdProd },
					O = 0,
				}
			};
		}

		/// <summary>
		/// Returns the receiver RFC set first and the voucher-type set second; the rfc string is
		/// not encoded.
		/// </summary>
		public static List<QuerySet> GetQueryByRFCReceiverVoucherType(string rfc, VoucherType vt)
		{

			QuerySet rfcQuerySet = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("RFCReceptor", TagDomain.DocumentFields).Name,
				V = new List<string> { rfc },
				O = 0,
			});

			QuerySet queryByVT = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
				V = new List<string> { vt.ToString() },
				O = 0,
			});
			return new List<QuerySet> { rfcQuerySet, queryByVT };
		}

		/// <summary>
		/// The list always starts with the date set, is followed by the optional ProductoServicio
		/// set, and ends with one set per filter in the caller's order.
		/// </summary>
		public static List<QuerySet> GetQueryByDateRangeFilters(DateRangeFilter dateRange, List<Filter> Filters, string ProdServIni = null, string ProdServFin = null)
		{

			// Both bounds use the custom format dd/MM/yyyy; in .NET the "/" is replaced by the
			// current culture's date separator, so the text can differ between cultures.
			QuerySet rangeDateQuerySet = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("Fecha", TagDomain.DocumentFields).Name,
				V = new List<string> { dateRange.InitialDate.ToString("dd/MM/yyyy"), dateRange.FinalDate.ToString("dd/MM/yyyy") },
				O = 2,
			});

			var list = new List<QuerySet> { rangeDateQuerySet };

			// The product/service pair is added only when both bounds are non-empty; if just one
			// is supplied, no product set is added.
			if (!string.IsNullOrEmpty(ProdServIni) && !string.IsNullOrEmpty(ProdServFin))
			{
				QuerySet rangeProdServQuerySet = (new QueryBasicSet()
				{
					C = TagDomain.GetByName("ProductoServicio", TagDomain.ConceptFields).Name,
					V = new List<string> { ProdServIni, ProdServFin },
					O = 2
				});

				list.Add(rangeProdServQuerySet);
			}

			QuerySet filterQuery = null;
			// Filters must not be null here, because foreach over null throws; each Value goes
			// through HttpUtility.UrlEncode, which encodes a space as "+", unlike the %20 used for
			// Serie.
			foreach (var item in Filters)
			{
				filterQuery = (new QueryBasicSet()
				{
					C = item.Tag.Name,
					V = new List<string> { System.Web.HttpUtility.UrlEncode(item.Value) },
					O = 0,
				});
				list.Add(filterQuery);
				filterQuery = null;
			}

			return list;
		}

		/// <summary>
		/// Works like GetQueryByDateRangeFilters, but takes the date column from
		/// PaymentComplementFields through ConvertFromEntry and adds a fixed TipoComprobante set.
		/// </summary>
		public static List<QuerySet> GetQueryByPaymentDateRangeFilters(DateRangeFilter dateRange, List<Filter> Filters, string ProdServIni = null, string ProdServFin = null)
		{

			QuerySet rangeDateQuerySet = (new QueryBasicSet()
			{
				C = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PaymentComplementFields).Name,
				V = new List<string> { dateRange.InitialDate.ToString("dd/MM/yyyy"), dateRange.FinalDate.ToString("dd/MM/yyyy") },
				O = 2,
			});
			var list = new List<QuerySet> { rangeDateQuerySet };

			// Pins the voucher type to the literal "P" whatever the caller passes; this set always
			// sits second, after the date set.
			QuerySet filterTypeVoucherQuery = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
				V = new List<string> { "P" },
				O = 0,
			});
			list.Add(filterTypeVoucherQuery);

			if (!string.IsNullOrEmpty(ProdServIni) && !string.IsNullOrEmpty(ProdServFin))
			{
				QuerySet rangeProdServQuerySet = (new QueryBasicSet()
				{
					C = TagDomain.GetByName("ProductoServicio", TagDomain.ConceptFields).Name,
					V = new List<string> { ProdServIni, ProdServFin },
					O = 2
				});

				list.Add(rangeProdServQuerySet);
			}

			QuerySet filterQuery = null;
			foreach (var item in Filters)
			{
				filterQuery = (new QueryBasicSet()
				{
					C = item.Tag.Name,
					V = new List<string> { System.Web.HttpUtility.UrlEncode(item.Value) },
					O = 0,
				});
				list.Add(filterQuery);
				filterQuery = null;
			}

			return list;
		}

		/// <summary>
		/// Extends GetQueryByPaymentDateRangeFilters with a third set that matches the "DR
		/// Identificador" entry of PaymentAsocDocFields against uuid, giving the order date, type
		/// "P", uuid, optional product pair, then the filters.
		/// </summary>
		public static List<QuerySet> GetQueryByPaymentDateRangeFiltersUUID(Guid uuid, DateRangeFilter dateRange, List<Filter> Filters, string ProdServIni = null, string ProdServFin = null)
		{
			QuerySet rangeDateQuerySet = (new QueryBasicSet()
			{
				C = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PaymentComplementFields).Name,
				V = new List<string> { dateRange.InitialDate.ToString("dd/MM/yyyy"), dateRange.FinalDate.ToString("dd/MM/yyyy") },
				O = 2,
			});
			var list = new List<QuerySet> { rangeDateQuerySet };

			QuerySet filterTypeVoucherQuery = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
				V = new List<string> { "P" },
				O = 0,
			});
			list.Add(filterTypeVoucherQuery);

			// The uuid is compared on the associated-document field, not on the UUID field that
			// the other methods resolve from DocumentFields.
			QuerySet UUID = (new QueryBasicSet()
			{
				C = TagDomain.ConvertFromEntry("DR Identificador", TagDomain.PaymentAsocDocFields).Name,
				V = new List<string> { uuid.ToString() },
				O = 0,
			});
			list.Add(UUID);

			if (!string.IsNullOrEmpty(ProdServIni) && !string.IsNullOrEmpty(ProdServFin))
			{
				QuerySet rangeProdServQuerySet = (new QueryBasicSet()
				{
					C = TagDomain.GetByName("ProductoServicio", TagDomain.ConceptFields).Name,
					V = new List<string> { ProdServIni, ProdServFin },
					O = 2
				});

				list.Add(rangeProdServQuerySet);
			}

			QuerySet filterQuery = null;
			foreach (var item in Filters)
			{
				filterQuery = (new QueryBasicSet()
				{
					C = item.Tag.Name,
					V = new List<string> { System.Web.HttpUtility.UrlEncode(item.Value) },
					O = 0,
				});
				list.Add(filterQuery);
				filterQuery = null;
			}

			return list;
		}

		/// <summary>
		/// Matches Serie, Folio and TipoComprobante like GetQueryBySeriesNumberType, then adds a
		/// fourth set on the concept NoIdentificacion value.
		/// </summary>
		public static List<QuerySet> GetQueryBySeriesNumberTypeNoIdProd(string serie, string number, VoucherType vt, string noIdProd)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Serie", TagDomain.DocumentFields).Name,
					V = new List<string> { Uri.EscapeDataString(serie) },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("Folio", TagDomain.DocumentFields).Name,
					V = new List<string> { number },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
					V = new List<string> { vt.ToString() },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("NoIdentificacion", TagDomain.ConceptFields).Name,
					V = new List<string> { noIdProd },
					O = 0,
				}
			};
		}

		/// <summary>
		/// Builds the voucher-type set, the date set and the company RFC set first, then adds the
		/// optional RFC-range, series, folio and concept-range sets, each only when its Enable flag
		/// is true.
		/// </summary>
		public static List<QuerySet> GetQueryByFileterWindow(FilterDocumentModel filterWindowModel, VoucherType vt)
		{
			QuerySet queryByTypeVoucher = null;
			// When vt's name is "N", the set lists both "P" and "N" and uses O = 3 and I = 1; for
			// every other type, a single exact-match value is sent with O = 0.
			if (vt.ToString() != "N")
			{
				queryByTypeVoucher = (new QueryBasicSet()
				{
					C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
					V = new List<string> { vt.ToString() },
					O = 0,
				});
			}
			else
			{
				queryByTypeVoucher = (new QueryBasicSet()
				{
					C = TagDomain.GetByName("TipoComprobante", TagDomain.DocumentFields).Name,
					V = new List<string> { "P", "N" },
					O = 3,
					I = 1,
				});
			}

			QuerySet rangeDateQuerySet = (new QueryBasicSet()
			{
				C = TagDomain.GetByName("Fecha", TagDomain.DocumentFields).Name,
				V = new List<string> { filterWindowModel.DateRangeFilter.InitialDate.ToString("dd/MM/yyyy"), filterWindowModel.DateRangeFilter.FinalDate.ToString("dd/MM/yyyy") },
				O = 2
			});

			QuerySet queryByRFCCompany = null;

			// Whether the company RFC is sent is decided by CompanyRFC alone; CompanyRole only
			// chooses the column.
			if (filterWindowModel.CompanyRFC != null)
			{
				// The company column and the counterpart column are mirrored: with CompanyRole
				// issuer, the company RFC is matched on RFCEmisor and the RFC range on
				// RFCReceptor; any other role swaps the two.
				var column = filterWindowModel.CompanyRole == RfcType.issuer ? "RFCEmisor" : "RFCReceptor";
				queryByRFCCompany = (new QueryBasicSet()
				{
					C = column,
					V = new List<string> { filterWindowModel.CompanyRFC },
					O = 0,
				});
			}

			// Fixes the list order: date first, company RFC second, then voucher type and the
			// optional sets in the order they appear below.
			var queryResult = new List<QuerySet> { rangeDateQuerySet, queryByRFCCompany };
			if (queryByTypeVoucher != null)
			{
				queryResult.Add(queryByTypeVoucher);
			}
			QuerySet queryByRFCRange = null;
			// Sends the initial and final RFC as a two-value set with O = 2 on the counterpart
			// column chosen below.
			if (filterWindowModel.RFCRangeFilter.Enable)
			{
				var column = filterWindowModel.CompanyRole == RfcType.issuer ? "RFCReceptor" : "RFCEmisor";
				queryByRFCRange = (new QueryBasicSet()
				{
					C = column,
					V = new List<string> { filterWindowModel.RFCRangeFilter.InitialRFC, filterWindowModel.RFCRangeFilter.FinalRFC },
					O = 2
				});
				queryResult.Add(queryByRFCRange);
			}
			QuerySet queryBySeries = null;
			QuerySet queryByNumber = null;

			// Series and folio are checked separately, so an enabled document filter with only a
			// folio adds just the Folio set, and one with both fields empty adds nothing.
			if (filterWindowModel.DocumentFilter.Enable)
			{

				if (!string.IsNullOrEmpty(filterWindowModel.DocumentFilter.Series))
				{
					// Uses the literal column names "Serie" and "Folio" and passes the entered
					// text as given.
					queryBySeries = (new QueryBasicSet()
					{
						C = "Serie",
						V = new List<string> { filterWindowModel.DocumentFilter.Series },
						O = 0,
					});
					queryResult.Add(queryBySeries);
				}

				if (!string.IsNullOrEmpty(filterWindowModel.DocumentFilter.Number))
				{
					queryByNumber = (new QueryBasicSet()
					{
						C = "Folio",
						V = new List<string> { filterWindowModel.DocumentFilter.Number },
						O = 0,
					});
					queryResult.Add(queryByNumber);
				}
			}
			QuerySet queryByConceptKeys = null;

			if (filterWindowModel.ConceptsFilter.Enable)
			{
				// Concept range applies to NoIdentificacion only when ConceptsFilterType is
				// ID; every other value falls back to ProductoServicio.
				var column = filterWindowModel.ConceptsFilter.ConceptsFilterType == ConceptsFilterType.ID ? "NoIdentificacion" : "ProductoServicio";
				queryByConceptKeys = (new QueryBasicSet()
				{
					C = column,
					V = new List<string> { filterWindowModel.ConceptsFilter.Initial , filterWindowModel.ConceptsFilter.Final },
					O = 2,
				});
				queryResult.Add(queryByConceptKeys);
			}
			
			return queryResult;
		}

		/// <summary>
		/// Matches one payment of a document: UUID comes from DocumentFields and the six payment
		/// values are resolved through ConvertFromEntry on PaymentComplementFields, all as exact
		/// matches passed as given.
		/// </summary>
		public static List<QuerySet> GetQueryByUUIDPaymentComplementKey(
		Guid uuid,
		string fechaPago,
		string numeroOperacion,
		string monto,
		string formaPago,
		string cuentaBen,
		string cuentaOrd)
		{
			return new List<QuerySet>()
			{
				new QueryBasicSet()
				{
					C = TagDomain.GetByName("UUID", TagDomain.DocumentFields).Name,
					V = new List<string> { uuid.ToString() },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("FechaPago", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { fechaPago },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("NumOperacionPago", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { numeroOperacion },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("MontoPago", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { monto },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("FormaPago", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { formaPago },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("CtaBancoBenef", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { cuentaBen },
					O = 0,
				},
				new QueryBasicSet()
				{
					C = TagDomain.ConvertFromEntry("CtaBancoOrden", TagDomain.PaymentComplementFields).Name,
					V = new List<string> { cuentaOrd },
					O = 0,
				}
			};
		}

		/// <summary>
		/// Specific filters come first in the result and general filters follow; both lists use the
		/// same conversion, and a null list is skipped instead of throwing.
		/// </summary>
		public static List<QuerySet> GetQueryGeneralSets(List<Filter> specificFilters, List<Filter> generalFilters)
		{
			var result = new List<QuerySet>();
			if (specificFilters != null && specificFilters.Count > 0)
			{
				foreach (Filter filter in specificFilters)
				{
					QuerySet query;
					// A filter with at least one MultiTag becomes a QueryMultipleSet whose C holds
					// every tag name; an empty MultiTag list falls through to the single-column
					// branch.
					if (filter.MultiTag != null && filter.MultiTag.Any())
					{
						query = new QueryMultipleSet { C = filter.MultiTag.Select(x => x.Name).ToArray(), V = filter.MultipleValue ?? new List<string> { filter.Value }, S = filter.S, I = filter.I };
					}
					else
					{
						// In the single-column branch, only the fallback Value is URL-encoded,
						// while a supplied MultipleValue list is passed as is; a null Tag leaves C
						// null.
						query = new QueryBasicSet { C = filter.Tag?.Name, V = filter.MultipleValue ?? new List<string> { System.Web.HttpUtility.UrlEncode(filter.Value) }, O = filter.O, I = filter?.I ?? 0 };
					}
					result.Add(query);
				}
			}

			if (generalFilters != null)
			{
				foreach (Filter filter in generalFilters)
				{
					QuerySet query;
					if (filter.MultiTag != null && filter.MultiTag.Any())
					{
						query = new QueryMultipleSet { C = filter.MultiTag.Select(x => x.Name).ToArray(), V = filter.MultipleValue ?? new List<string> { filter.Value }, S = filter.S, I = filter.I };
					}
					else
					{
						query = new QueryBasicSet { C = filter.Tag?.Name, V = filter.MultipleValue ?? new List<string> { System.Web.HttpUtility.UrlEncode(filter.Value) }, O = filter.O, I = filter?.I ?? 0 };
					}
					result.Add(query);
				}
			}
			// An empty list comes back when both inputs are null or empty.
			return result;
		}

	}
}

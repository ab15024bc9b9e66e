// Stand-in for the document storage back end's CFDI reader: turns a CFDI 3.3/4.0 XML file into a tree of metadata
// fields keyed by the lower-cased tag names (see data/tags.txt), one child node per concept, tax, local tax,
// related CFDI, payment, related document and payroll line; a withholding CFDI (Retenciones), a file of the SAT's
// electronic accounting (catalogue, trial balance, journal entries...) and any other file into their own fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Saci.Store
{
    /// <summary>Fields of one level of a document and its child nodes by kind.</summary>
    public class Node
    {
        public Dictionary<string, string> F = new Dictionary<string, string>();
        public Dictionary<string, List<Node>> Kids = new Dictionary<string, List<Node>>();

        public Node Add(string kind)
        {
            if (!Kids.TryGetValue(kind, out var list)) Kids[kind] = list = new List<Node>();
            var n = new Node();
            list.Add(n);
            return n;
        }

        public List<Node> Of(string kind) => Kids.TryGetValue(kind, out var list) ? list : new List<Node>();

        public bool Has(ISet<string> keys) => F.Keys.Any(keys.Contains) || Kids.Values.Any(l => l.Any(n => n.Has(keys)));
    }

    /// <summary>One stored document: its fields (F; type: CFDI, Retencion, ContabilidadElectronica or Other) and, for a CFDI,
    /// children c (concepts, each with t taxes), l (local taxes), r (related CFDI), p (payments, each with d related
    /// documents, each with t taxes) and n (payroll lines).</summary>
    public class Document : Node
    {
        public Guid Uuid;
        public string Path;

        const string AppFields = "metadataestatusapp,referenceapp,notesapp,processapp,userresponsibleapp,isasobancos,nopaymentstatusapp,isasocontabilidad,isasocomercial,validez,cancelstatus,canceldate";

        static IEnumerable<XElement> All(XElement e, string name) => e == null ? Enumerable.Empty<XElement>() : e.Elements().Where(x => x.Name.LocalName == name);
        static XElement One(XElement e, params string[] path) { foreach (var p in path) e = All(e, p).FirstOrDefault(); return e; }
        static XElement Find(XElement e, string name) => e.Descendants().FirstOrDefault(x => x.Name.LocalName == name);

        /// <summary>map: "key=Attribute,..."; an absent attribute gives "".</summary>
        static void Put(Node n, XElement e, string map)
        {
            foreach (var pair in map.Split(','))
            {
                var p = pair.Split('=');
                n.F[p[0]] = (string)e?.Attribute(p[1]) ?? "";
            }
        }

        static string Sum(IEnumerable<string> values)
        {
            var v = values.Where(x => !string.IsNullOrEmpty(x)).ToList();
            return v.Count == 0 ? "" : v.Sum(x => decimal.Parse(x, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        }

        static void Dates(Node n, string key)
        {
            if (!DateTime.TryParse(n.F[key], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return;
            n.F[key + "anio"] = d.Year.ToString();
            n.F[key + "mes"] = d.Month.ToString();
        }

        static void Taxes(Node n, XElement imp, string dr, string map, string descKey, Func<string, string, string> cat)
        {
            foreach (var (group, s) in new[] { ("Traslado", dr == "" ? "traslado" : "tras"), ("Retencion", dr == "" ? "retencion" : "ret") })
                foreach (var x in All(One(imp, (group == "Traslado" ? "Traslados" : "Retenciones") + dr), group + dr))
                {
                    var t = n.Add("t");
                    Put(t, x, string.Format(map, s, dr));
                    if (descKey != null) t.F[string.Format(descKey, s)] = cat("Impuesto", (string)x.Attribute("Impuesto"));
                }
        }

        static XElement Root(string xml)
        {
            try { return XDocument.Parse(xml).Root; }
            catch (System.Xml.XmlException ex) { throw new ArgumentException("El archivo no es un XML válido: " + ex.Message); }
        }

        /// <summary>A new document of the kind (type) with its application fields empty.</summary>
        static Document New(string type, Guid id)
        {
            var d = new Document { Uuid = id };
            foreach (var k in AppFields.Split(',')) d.F[k] = "";
            d.F["type"] = type;
            d.F["uuid"] = d.F["fecha"] = "";
            return d;
        }

        /// <summary>The UUID of a stamp (TimbreFiscalDigital).</summary>
        static Guid Stamp(XElement tfd) => tfd != null && Guid.TryParse((string)tfd.Attribute("UUID"), out var g) ? g : throw new ArgumentException("El archivo no es un CFDI timbrado");

        /// <summary>The id of a document without a stamp: a GUID made from its content.</summary>
        static Guid Content(byte[] content)
        {
            using (var md5 = MD5.Create()) return new Guid(md5.ComputeHash(content));
        }

        /// <summary>Any file of a company folder: an XML file as a CFDI, a withholding CFDI or an electronic accounting
        /// file (its root has RFC, Anio and Mes); another file as a document of type Other.</summary>
        public static Document Read(string path, Func<string, string, string> cat)
        {
            if (!path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) return New("Other", Content(System.IO.File.ReadAllBytes(path)));
            var xml = System.IO.File.ReadAllText(path);
            var c = Root(xml);
            if (c.Name.LocalName == "Retenciones")
            {
                var tfd = Find(c, "TimbreFiscalDigital");
                var d = New("Retencion", Stamp(tfd));
                Put(d, c, "version=Version,folio=FolioInt,foliostr=FolioInt,fecha=FechaExp,lugarexpedicion=LugarExpRetenc,cveretenc=CveRetenc,descretenc=DescRetenc");
                Put(d, One(c, "Emisor"), "rfcemisor=RfcE,nombreemisor=NomDenRazSocE,regimenfiscal=RegimenFiscalE");
                var receptor = One(c, "Receptor");
                Put(d, One(receptor, "Nacional") ?? One(receptor, "Extranjero"), "rfcreceptor=RfcR,nombrereceptor=NomDenRazSocR");
                Put(d, One(c, "Periodo"), "mesini=MesIni,mesfin=MesFin,ejercicio=Ejercicio");
                Put(d, One(c, "Totales"), "total=MontoTotOperacion,montototgrav=MontoTotGrav,montototexent=MontoTotExent,montototret=MontoTotRet");
                Put(d, tfd, "uuid=UUID,fechatimbrado=FechaTimbrado");
                d.F["clavedescripcion"] = d.F["cveretenc"] + " - " + (d.F["descretenc"] != "" ? d.F["descretenc"] : cat("CveRetenc", d.F["cveretenc"]));
                return d;
            }
            if (c.Attribute("RFC") != null && c.Attribute("Anio") != null && c.Attribute("Mes") != null)
            {
                var d = New("ContabilidadElectronica", Content(Encoding.UTF8.GetBytes(xml)));
                Put(d, c, "version=Version,rfc=RFC,anio=Anio,mes=Mes,tipoenvio=TipoEnvio,nooperacion=NumOrden,numtramite=NumTramite");
                d.F["tipodoctocontaban"] = cat("ContabilidadElectronica", c.Name.LocalName);
                // Dated by the first day of its period.
                d.F["fecha"] = d.F["emisiondate"] = new DateTime(int.Parse(d.F["anio"]), int.Parse(d.F["mes"]), 1).ToString("s", CultureInfo.InvariantCulture);
                return d;
            }
            return Parse(xml, cat);
        }

        /// <summary>Parses a stamped CFDI; cat(catalogue, code) gives a code's description.</summary>
        public static Document Parse(string xml, Func<string, string, string> cat)
        {
            var c = Root(xml);
            var tfd = c.Name.LocalName == "Comprobante" ? Find(c, "TimbreFiscalDigital") : null;
            var d = New("CFDI", Stamp(tfd));
            Put(d, c, "version=Version,serie=Serie,folio=Folio,fecha=Fecha,formapago=FormaPago,numerocertificado=NoCertificado,condicionpago=CondicionesDePago,metodopago=MetodoPago,numcta=NumCtaPago,lugarexpedicion=LugarExpedicion,tipocambio=TipoCambio,moneda=Moneda,descuento=Descuento,subtotal=SubTotal,total=Total,tipocomprobante=TipoDeComprobante,exportacion=Exportacion");
            Put(d, One(c, "Emisor"), "rfcemisor=Rfc,nombreemisor=Nombre,regimenfiscal=RegimenFiscal");
            Put(d, One(c, "Receptor"), "rfcreceptor=Rfc,nombrereceptor=Nombre,residenciafiscal=ResidenciaFiscal,numregidtrib=NumRegIdTrib,usocfdi=UsoCFDI,domicilioreceptor=DomicilioFiscalReceptor,regimenfiscalreceptor=RegimenFiscalReceptor");
            Put(d, tfd, "uuid=UUID,fechatimbrado=FechaTimbrado");
            Dates(d, "fecha");
            Dates(d, "fechatimbrado");
            d.F["hora"] = d.F["fecha"].Length > 11 ? d.F["fecha"].Substring(11) : "";
            foreach (var (key, catalogue) in new[] { ("formapago", "FormaPago"), ("metodopago", "MetodoPago"), ("lugarexpedicion", "CodigoPostal"), ("regimenfiscal", "RegimenFiscal"),
                ("residenciafiscal", "Pais"), ("moneda", "Moneda"), ("usocfdi", "UsoCFDI"), ("tipocomprobante", "TipoDeComprobante"), ("exportacion", "Exportacion"), ("regimenfiscalreceptor", "RegimenFiscal") })
                d.F[key + "desc"] = cat(catalogue, d.F[key]);

            var imp = One(c, "Impuestos");
            Put(d, imp, "totalimpuestostrasladados=TotalImpuestosTrasladados,totalimpuestosretenidos=TotalImpuestosRetenidos");
            foreach (var (code, name) in new[] { ("001", "isr"), ("002", "iva"), ("003", "ieps") })
            {
                d.F["importetotal" + name + "traslado"] = Sum(All(One(imp, "Traslados"), "Traslado").Where(x => (string)x.Attribute("Impuesto") == code).Select(x => (string)x.Attribute("Importe")));
                d.F["importetotal" + name + "retenido"] = Sum(All(One(imp, "Retenciones"), "Retencion").Where(x => (string)x.Attribute("Impuesto") == code).Select(x => (string)x.Attribute("Importe")));
            }

            foreach (var x in All(One(c, "Conceptos"), "Concepto"))
            {
                var n = d.Add("c");
                Put(n, x, "productoservicio=ClaveProdServ,noidentificacion=NoIdentificacion,cantidad=Cantidad,claveunidad=ClaveUnidad,unidadconcepto=Unidad,descripcion=Descripcion,valorunitario=ValorUnitario,importe=Importe,descuentoconcepto=Descuento,objetoimp=ObjetoImp");
                n.F["productoserviciodescripcion"] = cat("ClaveProdServ", n.F["productoservicio"]);
                n.F["claveunidaddesc"] = cat("ClaveUnidad", n.F["claveunidad"]);
                n.F["objetoimpdesc"] = cat("ObjetoImp", n.F["objetoimp"]);
                Taxes(n, One(x, "Impuestos"), "", "base{0}concepto=Base,conceptoimpuesto{0}=Impuesto,tipofactor{0}concepto=TipoFactor,tasaocuota{0}concepto=TasaOCuota,importe{0}concepto=Importe", "conceptoimpuesto{0}descripcion", cat);
            }

            var loc = Find(c, "ImpuestosLocales");
            Put(d, loc, "totalderetenciones=TotaldeRetenciones,totaldetraslados=TotaldeTraslados");
            foreach (var x in All(loc, "RetencionesLocales")) Put(d.Add("l"), x, "implocretenido=ImpLocRetenido,tasaderetencion=TasadeRetencion,importelocret=Importe");
            foreach (var x in All(loc, "TrasladosLocales")) Put(d.Add("l"), x, "imploctrasladado=ImpLocTrasladado,tasadetraslado=TasadeTraslado,importeloctraslado=Importe");

            foreach (var g in All(c, "CfdiRelacionados"))
                foreach (var x in All(g, "CfdiRelacionado"))
                {
                    var n = d.Add("r");
                    n.F["tiporelacion"] = (string)g.Attribute("TipoRelacion") ?? "";
                    n.F["tiporelaciondesc"] = cat("TipoRelacion", n.F["tiporelacion"]);
                    Put(n, x, "uuidrelacionado=UUID");
                }

            var pagos = Find(c, "Pagos");
            if (pagos != null)
            {
                Put(d, pagos, "versionpago=Version");
                Put(d, One(pagos, "Totales"), "totalretencionesiva=TotalRetencionesIVA,totalretencionesisr=TotalRetencionesISR,totalretencionesieps=TotalRetencionesIEPS,totaltrasladobaseiva16=TotalTrasladosBaseIVA16,totaltrasladoimpuestoiva16=TotalTrasladosImpuestoIVA16,totaltrasladobaseiva8=TotalTrasladosBaseIVA8,totaltrasladoimpuestoiva8=TotalTrasladosImpuestoIVA8,totaltrasladobaseiva0=TotalTrasladosBaseIVA0,totaltrasladoimpuestoiva0=TotalTrasladosImpuestoIVA0,totaltrasladobaseivaexento=TotalTrasladosBaseIVAExento,montototalpagos=MontoTotalPagos");
                foreach (var x in All(pagos, "Pago"))
                {
                    var p = d.Add("p");
                    Put(p, x, "complementopagofechapago=FechaPago,complementopagoformadepago=FormaDePagoP,monedapago=MonedaP,tipocambiopago=TipoCambioP,montopago=Monto,numoperacionpago=NumOperacion,rfcemisorctaordpago=RfcEmisorCtaOrd,nombancoordextpago=NomBancoOrdExt,ctaordenantepago=CtaOrdenante,rfcemisorctabenpago=RfcEmisorCtaBen,ctabeneficiariopago=CtaBeneficiario");
                    Dates(p, "complementopagofechapago");
                    p.F["complementopagoformadepagodesc"] = cat("FormaPago", p.F["complementopagoformadepago"]);
                    p.F["monedapagodesc"] = cat("Moneda", p.F["monedapago"]);
                    foreach (var y in All(x, "DoctoRelacionado"))
                    {
                        var r = p.Add("d");
                        Put(r, y, "iddocumentodr=IdDocumento,seriedr=Serie,foliodr=Folio,monedadr=MonedaDR,tipocambiodr=TipoCambioDR,metododepagodr=MetodoDePagoDR,numeroparcialidaddr=NumParcialidad,importesaldoanteriordr=ImpSaldoAnt,importepagadodr=ImpPagado,saldoinsolutodr=ImpSaldoInsoluto,objetoimpdr=ObjetoImpDR");
                        if (r.F["tipocambiodr"] == "") r.F["tipocambiodr"] = (string)y.Attribute("EquivalenciaDR") ?? "";
                        r.F["monedadrdesc"] = cat("Moneda", r.F["monedadr"]);
                        r.F["metododepagodrdesc"] = cat("MetodoPago", r.F["metododepagodr"]);
                        r.F["objetoimpdrdesc"] = cat("ObjetoImp", r.F["objetoimpdr"]);
                        Taxes(r, One(y, "ImpuestosDR"), "DR", "base{0}dr=Base{1},impuesto{0}dr=Impuesto{1},tipofactor{0}dr=TipoFactor{1},tasaocuota{0}dr=TasaOCuota{1},importe{0}dr=Importe{1}", null, cat);
                    }
                }
            }

            var nom = Find(c, "Nomina");
            if (nom != null)
            {
                Put(d, nom, "tiponomina=TipoNomina,fechapago=FechaPago,fechainicialpago=FechaInicialPago,fechafinalpago=FechaFinalPago,numdiaspagados=NumDiasPagados,totalpercepciones=TotalPercepciones,totaldeducciones=TotalDeducciones,totalotrospagos=TotalOtrosPagos,inicioperiodo=FechaInicialPago,finperiodo=FechaFinalPago");
                Put(d, One(nom, "Emisor"), "registropatronal=RegistroPatronal");
                Put(d, One(nom, "Receptor"), "curp=Curp,numempleado=NumEmpleado,departamento=Departamento,puesto=Puesto,periodicidadpago=PeriodicidadPago");
                Put(d, Find(nom, "SubsidioAlEmpleo"), "subsidiocausado=SubsidioCausado");
                if (d.F["importetotalisrretenido"] == "") Put(d, One(nom, "Deducciones"), "importetotalisrretenido=TotalImpuestosRetenidos");
                // The payroll period: its kind from the payment periodicity, its number within the year of its first day.
                d.F["tipoperiododesc"] = cat("PeriodicidadPago", d.F["periodicidadpago"]);
                if (DateTime.TryParse(d.F["fechainicialpago"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var start))
                {
                    d.F["ejercicio"] = start.Year.ToString();
                    var days = (start.DayOfYear - 1);
                    d.F["periodo"] = (d.F["periodicidadpago"] == "02" ? days / 7 + 1 : d.F["periodicidadpago"] == "03" ? days / 14 + 1
                        : d.F["periodicidadpago"] == "04" ? (start.Month - 1) * 2 + (start.Day > 15 ? 2 : 1) : start.Month).ToString();
                }
                foreach (var (group, item, kind, type) in new[] { ("Percepciones", "Percepcion", "P", "TipoPercepcion"), ("Deducciones", "Deduccion", "D", "TipoDeduccion"), ("OtrosPagos", "OtroPago", "O", "TipoOtroPago") })
                    foreach (var x in All(One(nom, group), item))
                    {
                        var n = d.Add("n");
                        n.F["tipoconcepto"] = kind;
                        Put(n, x, $"clavesat={type},numconcepto=Clave,conceptonomina=Concepto,importegravado=ImporteGravado,importeexento=ImporteExento,importemovto=Importe");
                        n.F["tipodetalle"] = cat(type, n.F["clavesat"]);
                        if (n.F["importemovto"] == "") n.F["importemovto"] = Sum(new[] { n.F["importegravado"], n.F["importeexento"] });
                    }
            }
            return d;
        }
    }
}

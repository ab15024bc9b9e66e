-- Sample database of the commercial system (SQL Server stand-in): company adMiraRio, the storage's empresa1.
-- Only the tables and columns that ComConnector's queries and TagDomain's commercial fields name, with their keys.
-- Datetimes as 'yyyy-mm-dd hh:mi:ss'.
create table admParametros (CGUIDDSL text, CNOMBRECORTO text, CRFCEMPRESA text, CNOMBREIMPUESTO1 text, CNOMBREIMPUESTO2 text, CNOMBREIMPUESTO3 text);
insert into admParametros values ('3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c', 'MIRARIO', 'CMR180512KT3', 'IVA', 'IEPS', 'ISR');

create table admDocumentosModelo (CIDDOCUMENTODE integer primary key, CDESCRIPCION text collate nocase, CNATURALEZA integer, CAFECTAEXISTENCIA integer);
insert into admDocumentosModelo values (2, 'Pedido', 2, 3), (4, 'Factura', 0, 2), (7, 'Devolución', 1, 1), (9, 'Pago del Cliente', 1, 3);

create table admConceptos (CIDCONCEPTODOCUMENTO integer primary key, CIDDOCUMENTODE integer, CNOMBRECONCEPTO text collate nocase, CESCFD integer, CVERESQUE text);
insert into admConceptos values (1, 4, 'Factura', 1, '3.3'), (2, 4, 'Factura de mostrador', 0, '3.3'), (3, 4, 'Factura 4.0', 1, '4.0'),
  (4, 7, 'Nota de crédito', 1, '3.3'), (5, 9, 'Pago', 1, '3.3'), (6, 2, 'Pedido', 0, '3.3');

create table admClientes (CIDCLIENTEPROVEEDOR integer primary key, CCODIGOCLIENTE text collate nocase, CTIPOCLIENTE integer, CESTATUS integer);
insert into admClientes values (1, 'C001', 1, 1), (2, 'C002', 2, 1), (3, 'C003', 1, 0), (4, 'P001', 3, 1);

create table admAgentes (CIDAGENTE integer primary key, CCODIGOAGENTE text collate nocase);
insert into admAgentes values (1, 'A01'), (2, 'A02');

create table admDocumentos (CIDDOCUMENTO integer primary key, CIDDOCUMENTODE integer, CIDCONCEPTODOCUMENTO integer, CSERIEDOCUMENTO text collate nocase,
  CFOLIO real, CFECHA text, CIDCLIENTEPROVEEDOR integer, CIDAGENTE integer, CNATURALEZA integer, CGUIDDOCUMENTO text collate nocase, CIMPUESTO1 real, CIMPUESTO2 real, CIMPUESTO3 real);
insert into admDocumentos values
  (1, 4, 1, 'F', 101, '2024-03-05 00:00:00', 1, 1, 0, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61', 4080, 0, 0),
  (2, 4, 1, 'F', 102, '2024-03-08 00:00:00', 1, 2, 0, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62', 1280, 0, 800),
  (3, 7, 4, 'NC', 15, '2024-03-10 00:00:00', 1, 1, 1, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C63', 80, 0, 0),
  (4, 9, 5, 'P', 20, '2024-03-20 00:00:00', 1, 0, 1, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C64', 0, 0, 0),
  (5, 4, 2, 'F', 103, '2024-04-02 00:00:00', 2, 1, 0, '', 160, 0, 0),
  (6, 2, 6, 'PE', 7, '2024-04-03 00:00:00', 2, 2, 2, '', 0, 0, 0);

create table admFoliosDigitales (CIDDOCUMENTO integer, CUUID text collate nocase);
insert into admFoliosDigitales values (1, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61'), (2, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62'),
  (3, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C63'), (4, '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C64');

create table admMovimientos (CIDMOVIMIENTO integer primary key, CIDDOCUMENTO integer, CIDDOCUMENTODE integer);
insert into admMovimientos values (1, 1, 4), (2, 1, 4), (3, 2, 4), (4, 3, 7), (5, 5, 4), (6, 6, 2);

-- Sample database of the payroll system (SQL Server stand-in): company nmMiraRio, the storage's empresa1.
-- Only the tables and columns that PayrollConnector's queries and the receipts of frmPayrollReceipts name, with their
-- keys; Empresa holds the company data that TSdkHojaElectronica.DatoEmpresa reads.
create table Empresa (guiddsl text, rfc text);
insert into Empresa values ('3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c', 'CMR180512KT3');

create table nom10001 (idempleado integer primary key, codigoempleado text collate nocase, nombrelargo text collate nocase);
insert into nom10001 values (1, 'E001', 'MARIO ROSAS LUNA'), (2, 'E002', 'ELENA SALAS PEREZ'), (3, 'E003', 'JORGE VEGA MORA');

create table nom10023 (IdTipoPeriodo integer primary key, nombretipoperiodo text collate nocase);
insert into nom10023 values (1, 'Semanal'), (2, 'Catorcenal'), (3, 'Quincenal'), (4, 'Mensual');

create table nom10003 (iddepartamento integer primary key, descripcion text collate nocase);
insert into nom10003 values (1, 'Ventas'), (2, 'Almacén'), (3, 'Administración');

create table nom10035 (idregistropatronal integer primary key, cregistroimss text);
insert into nom10035 values (1, 'B5510768108'), (2, '00000000000');

create table nomRecibos (idrecibo integer primary key, idempleado integer, idtipoperiodo integer, numeroperiodo integer, fechapago text,
  iddepartamento integer, idregistropatronal integer, totalpercepciones real, totaldeducciones real, estatus text, uuid text collate nocase);
insert into nomRecibos values
  (1, 1, 3, 5, '2024-03-15 00:00:00', 1, 1, 8100, 1030.8, '3', '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C65'),
  (2, 2, 3, 6, '2024-03-31 00:00:00', 2, 1, 5000, 450.3, '3', '5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C66'),
  (3, 3, 1, 11, '2024-03-15 00:00:00', 3, 1, 2500, 150, '1', ''),
  (4, 1, 3, 7, '2024-04-15 00:00:00', 1, 1, 8100, 1030.8, '0', '');

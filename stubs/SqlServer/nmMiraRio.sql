-- Sample database of the payroll system (SQL Server stand-in): company nmMiraRio, the storage's empresa1.
-- Only the tables and columns that PayrollConnector's queries name, with their keys; Empresa holds the company
-- data that TSdkHojaElectronica.DatoEmpresa reads.
create table Empresa (guiddsl text, rfc text, nombrecorto text);
insert into Empresa values ('3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c', 'CMR180512KT3', 'MIRARIO');

create table nom10001 (idempleado integer primary key, codigoempleado text collate nocase, nombrelargo text collate nocase);
insert into nom10001 values (1, 'E001', 'MARIO ROSAS LUNA'), (2, 'E002', 'ELENA SALAS PEREZ'), (3, 'E003', 'JORGE VEGA MORA');

create table nom10023 (IdTipoPeriodo integer primary key, nombretipoperiodo text collate nocase);
insert into nom10023 values (1, 'Semanal'), (2, 'Catorcenal'), (3, 'Quincenal'), (4, 'Mensual');

create table nom10003 (iddepartamento integer primary key, descripcion text collate nocase);
insert into nom10003 values (1, 'Ventas'), (2, 'Almacén'), (3, 'Administración');

create table nom10035 (idregistropatronal integer primary key, cregistroimss text);
insert into nom10035 values (1, 'B5510768108'), (2, '00000000000');

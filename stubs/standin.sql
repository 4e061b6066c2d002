-- Stand-in for the programs' database server: the server-side objects that they expect, created
-- in a local PostgreSQL by stubs/start-server.sh. It is not the real server.

-- A one-byte type, read and written by PostgreSQL's own boolean functions: 0 is false, any other
-- byte true.
CREATE TYPE sqlserver_bit;
CREATE FUNCTION sqlserver_bit_in(cstring) RETURNS sqlserver_bit IMMUTABLE STRICT LANGUAGE internal AS 'boolin';
CREATE FUNCTION sqlserver_bit_out(sqlserver_bit) RETURNS cstring IMMUTABLE STRICT LANGUAGE internal AS 'boolout';
CREATE FUNCTION sqlserver_bit_recv(internal) RETURNS sqlserver_bit IMMUTABLE STRICT LANGUAGE internal AS 'boolrecv';
CREATE FUNCTION sqlserver_bit_send(sqlserver_bit) RETURNS bytea IMMUTABLE STRICT LANGUAGE internal AS 'boolsend';
CREATE TYPE sqlserver_bit (INPUT = sqlserver_bit_in, OUTPUT = sqlserver_bit_out,
    RECEIVE = sqlserver_bit_recv, SEND = sqlserver_bit_send,
    INTERNALLENGTH = 1, PASSEDBYVALUE, ALIGNMENT = char);

CREATE DOMAIN blob AS bytea;

-- The real body belongs to the database's owner; this one squares the id it is given.
CREATE SCHEMA pack_zoo;
CREATE PROCEDURE pack_zoo.watch_monkey(INOUT id integer) LANGUAGE plpgsql AS $$
BEGIN
    id := id * id;
END
$$;

CREATE TABLE test (id integer, name varchar(100));
CREATE TABLE test_null (id integer, name varchar(100), name1 varchar(100));

CREATE SCHEMA atsalarm;
CREATE TABLE atsalarm.alarmlog (recovertime timestamp);

-- Esquema de la base de datos del clasificador y del ADD (PostgreSQL)
CREATE TABLE IF NOT EXISTS companies (
    id   text PRIMARY KEY,  -- GUID de la compañia, como llega en GuidCompany
    name text NOT NULL,
    rfc  text NOT NULL
);

CREATE TABLE IF NOT EXISTS processes (
    id   serial PRIMARY KEY,
    name text NOT NULL
);

CREATE TABLE IF NOT EXISTS responsables (
    id         serial PRIMARY KEY,
    company_id text NOT NULL REFERENCES companies,
    name       text NOT NULL
);

-- Comprobantes descargados; type: 1 SAT emitidos, 2 SAT recibidos, 3 locales emitidos, 4 locales recibidos
CREATE TABLE IF NOT EXISTS receipts (
    company_id             text NOT NULL REFERENCES companies,
    type                   int NOT NULL CHECK (type BETWEEN 1 AND 4),
    uuid                   uuid NOT NULL,
    date                   text,
    serie                  text,
    folio                  text,
    rfc                    text,
    social_reason          text,
    rfc_receptor           text,
    social_reason_receptor text,
    total                  numeric(18, 2) NOT NULL DEFAULT 0,
    PRIMARY KEY (company_id, type, uuid)
);

-- Documentos cargados al ADD y sus metadatos
CREATE TABLE IF NOT EXISTS documents (
    company_id   text NOT NULL REFERENCES companies,
    uuid         uuid NOT NULL,
    process      text,
    responsable  text,
    reference    text,
    observations text,
    PRIMARY KEY (company_id, uuid)
);

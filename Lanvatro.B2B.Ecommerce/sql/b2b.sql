-- The shop's database for PostgreSQL: tables, and one function per stored procedure that the Data
-- classes call (B2B.uspX is b2b.uspx). Result columns carry the names the Domain classes read. A
-- table-valued parameter is an array of the row type below; a function that returns several result
-- sets returns one refcursor per set, in order.

DROP SCHEMA IF EXISTS b2b CASCADE;
CREATE SCHEMA b2b;
CREATE EXTENSION IF NOT EXISTS pgcrypto;

-- Table types of the table-valued parameters (SqlServerHelper).
CREATE TYPE b2b.idlist AS (id integer, sequence integer);
CREATE TYPE b2b.sizeitemlist AS (sizearticleid integer, quantity integer, price numeric(18, 2));

CREATE TABLE b2b.language (
    languageid serial PRIMARY KEY,
    languagecode text NOT NULL,
    languagedescription text NOT NULL
);

CREATE TABLE b2b.literal (
    literalid serial PRIMARY KEY,
    languageid integer NOT NULL REFERENCES b2b.language,
    code text NOT NULL,
    value text,
    UNIQUE (languageid, code)
);

CREATE TABLE b2b.company (
    com_thresholdlow integer NOT NULL,
    com_thresholdhigh integer NOT NULL,
    com_b2bdiscountprc numeric(5, 2) NOT NULL DEFAULT 0
);

CREATE TABLE b2b.customer (
    customerid serial PRIMARY KEY,
    co_name text NOT NULL,
    co_email text NOT NULL,
    co_orderemail text NOT NULL,
    cus_language text,
    discount numeric(5, 2) NOT NULL DEFAULT 0
);

CREATE TABLE b2b.customerlogin (
    customerloginid serial PRIMARY KEY,
    customerid integer NOT NULL REFERENCES b2b.customer,
    loginname text NOT NULL UNIQUE,
    passwordhash text NOT NULL
);

CREATE TABLE b2b.customerproject (
    customerprojectid serial PRIMARY KEY,
    customerid integer NOT NULL REFERENCES b2b.customer,
    projectcd text NOT NULL
);

CREATE TABLE b2b.deliveryaddress (
    customerdeliveryaddressid serial PRIMARY KEY,
    deliveryaddresscd text NOT NULL,
    customerid integer NOT NULL REFERENCES b2b.customer,
    cud_name1 text,
    cud_name2 text,
    cud_address1 text,
    cud_address2 text,
    cud_postcode text,
    cud_city text
);

CREATE TABLE b2b.brand (
    brandid serial PRIMARY KEY,
    brandtitle text NOT NULL
);

CREATE TABLE b2b.articlegroup (
    articlegroupid serial PRIMARY KEY,
    articlegroupcode text NOT NULL
);

CREATE TABLE b2b.articlegrouptranslation (
    articlegroupid integer NOT NULL REFERENCES b2b.articlegroup,
    languagecode text NOT NULL,
    description text NOT NULL,
    PRIMARY KEY (articlegroupid, languagecode)
);

CREATE TABLE b2b.b2btypetranslation (
    b2btypeid integer NOT NULL,
    languagecode text NOT NULL,
    description text NOT NULL,
    PRIMARY KEY (b2btypeid, languagecode)
);

CREATE TABLE b2b.article (
    articleid serial PRIMARY KEY,
    articlecd text NOT NULL UNIQUE,
    articlegroupid integer NOT NULL REFERENCES b2b.articlegroup,
    brandid integer NOT NULL REFERENCES b2b.brand,
    b2btypeid integer,
    composition text,
    model text,
    color text,
    articleimage text,
    generaltext text,
    info text
);

CREATE TABLE b2b.articletranslation (
    articleid integer NOT NULL REFERENCES b2b.article,
    languagecode text NOT NULL,
    description text NOT NULL,
    subtitle text,
    PRIMARY KEY (articleid, languagecode)
);

CREATE TABLE b2b.articlesize (
    articlesizeid serial PRIMARY KEY,
    articleid integer NOT NULL REFERENCES b2b.article,
    sizename text NOT NULL,
    sequence integer NOT NULL,
    price numeric(18, 2) NOT NULL,
    inventory integer NOT NULL DEFAULT 0
);

CREATE TABLE b2b.norm (
    normid serial PRIMARY KEY,
    normcd text NOT NULL
);

CREATE TABLE b2b.normtranslation (
    normid integer NOT NULL REFERENCES b2b.norm,
    languagecode text NOT NULL,
    description text NOT NULL,
    PRIMARY KEY (normid, languagecode)
);

CREATE TABLE b2b.articlenorm (
    articleid integer NOT NULL REFERENCES b2b.article,
    normid integer NOT NULL REFERENCES b2b.norm,
    PRIMARY KEY (articleid, normid)
);

CREATE TABLE b2b.scope (
    scopeid serial PRIMARY KEY,
    scopecd text NOT NULL
);

CREATE TABLE b2b.scopetranslation (
    scopeid integer NOT NULL REFERENCES b2b.scope,
    languagecode text NOT NULL,
    description text NOT NULL,
    PRIMARY KEY (scopeid, languagecode)
);

CREATE TABLE b2b.articlescope (
    articleid integer NOT NULL REFERENCES b2b.article,
    scopeid integer NOT NULL REFERENCES b2b.scope,
    PRIMARY KEY (articleid, scopeid)
);

-- The articles of a customer's project, with the project's own text for the article.
CREATE TABLE b2b.customerprojectarticle (
    customerprojectid integer NOT NULL REFERENCES b2b.customerproject,
    articleid integer NOT NULL REFERENCES b2b.article,
    generaltext text,
    PRIMARY KEY (customerprojectid, articleid)
);

-- Original images, and the resized copies that Handler/ImageHandler stores.
CREATE TABLE b2b.image (
    imagetype integer NOT NULL,
    entityid integer NOT NULL,
    imageblob bytea NOT NULL,
    PRIMARY KEY (imagetype, entityid)
);

CREATE TABLE b2b.webimage (
    imagewidth integer NOT NULL,
    imageheight integer NOT NULL,
    imagetype integer NOT NULL,
    entityid integer NOT NULL,
    imageblob bytea NOT NULL,
    PRIMARY KEY (imagewidth, imageheight, imagetype, entityid)
);

CREATE TABLE b2b.b2border (
    b2borderid serial PRIMARY KEY,
    customerloginid integer NOT NULL REFERENCES b2b.customerlogin,
    customerid integer NOT NULL REFERENCES b2b.customer,
    customerdeliveryaddressid integer,
    b2b_processed boolean NOT NULL DEFAULT false,
    deleted boolean NOT NULL DEFAULT false,
    odr_ordernr text,
    reference text,
    orderfilepath text,
    totalprice numeric(18, 2) NOT NULL DEFAULT 0,
    discountprice numeric(18, 2) NOT NULL DEFAULT 0,
    updatedat timestamp(0) NOT NULL DEFAULT localtimestamp
);

CREATE TABLE b2b.b2borderline (
    b2borderlineid serial PRIMARY KEY,
    b2borderid integer NOT NULL REFERENCES b2b.b2border,
    articleid integer NOT NULL REFERENCES b2b.article,
    articlesizeid integer NOT NULL REFERENCES b2b.articlesize,
    bol_retailprice numeric(18, 2) NOT NULL,
    bol_quantity integer NOT NULL,
    includelogo boolean NOT NULL DEFAULT false,
    customerprojectid integer REFERENCES b2b.customerproject
);

-- Language and wording

CREATE FUNCTION b2b.usplanguage_get()
RETURNS TABLE ("LanguageId" integer, "LanguageCode" text, "LanguageDescription" text) AS $$
    SELECT languageid, languagecode, languagedescription FROM b2b.language ORDER BY languageid;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspliteral_get()
RETURNS TABLE ("LiteralId" integer, "LanguageId" integer, "Code" text, "Value" text) AS $$
    SELECT literalid, languageid, code, value FROM b2b.literal ORDER BY literalid;
$$ LANGUAGE sql;

-- Id 0 adds the literal (or, when the code already exists in that language, changes it).
CREATE FUNCTION b2b.uspliteral_update(literalid integer, languageid integer, code text, value text)
RETURNS void AS $$
BEGIN
    IF literalid = 0 THEN
        INSERT INTO b2b.literal (languageid, code, value)
        VALUES (uspliteral_update.languageid, uspliteral_update.code, uspliteral_update.value)
        ON CONFLICT ON CONSTRAINT literal_languageid_code_key DO UPDATE SET value = EXCLUDED.value;
    ELSE
        UPDATE b2b.literal l SET value = uspliteral_update.value WHERE l.literalid = uspliteral_update.literalid;
    END IF;
END;
$$ LANGUAGE plpgsql;

CREATE FUNCTION b2b.uspcompany_get()
RETURNS TABLE ("Com_ThresholdLow" integer, "Com_ThresholdHigh" integer, "Com_B2BDiscountPrc" numeric) AS $$
    SELECT com_thresholdlow, com_thresholdhigh, com_b2bdiscountprc FROM b2b.company LIMIT 1;
$$ LANGUAGE sql;

-- Customers

-- LoginStatus is an Enums.eLoginStatus value: 1 Success, 2 InvalidUserName, 3 InvalidPassword.
CREATE FUNCTION b2b.uspcustomer_trylogin(INOUT customerloginid integer, loginname text, password text, OUT loginstatus integer) AS $$
DECLARE
    found b2b.customerlogin;
BEGIN
    SELECT * INTO found FROM b2b.customerlogin l WHERE lower(l.loginname) = lower(uspcustomer_trylogin.loginname);
    IF found.customerloginid IS NULL THEN
        customerloginid := 0;
        loginstatus := 2;
    ELSIF found.passwordhash <> crypt(password, found.passwordhash) THEN
        customerloginid := 0;
        loginstatus := 3;
    ELSE
        customerloginid := found.customerloginid;
        loginstatus := 1;
    END IF;
END;
$$ LANGUAGE plpgsql;

-- idlist holds customer-login ids.
CREATE FUNCTION b2b.uspcustomer_get(idlist b2b.idlist[])
RETURNS TABLE ("CustomerLoginId" integer, "CustomerId" integer, "Co_Name" text, "Co_Email" text, "Cus_Language" text, "Discount" numeric) AS $$
    SELECT l.customerloginid, c.customerid, c.co_name, c.co_email, c.cus_language, c.discount
    FROM unnest(idlist) i
    JOIN b2b.customerlogin l ON l.customerloginid = i.id
    JOIN b2b.customer c ON c.customerid = l.customerid
    ORDER BY i.sequence;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspcustomer_getemail(customerid integer)
RETURNS TABLE ("Email" text) AS $$
    SELECT co_orderemail FROM b2b.customer c WHERE c.customerid = uspcustomer_getemail.customerid;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspcustomerproject_get(customerid integer)
RETURNS TABLE ("CustomerProjectID" integer, "CustomerID" integer, "ProjectCD" text) AS $$
    SELECT customerprojectid, p.customerid, projectcd FROM b2b.customerproject p
    WHERE p.customerid = uspcustomerproject_get.customerid ORDER BY projectcd;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspdeliveryaddress_get(customerid integer)
RETURNS TABLE ("CustomerDeliveryaddressID" integer, "DeliveryaddressCD" text, "CustomerID" integer, "Cud_Name1" text,
               "Cud_Name2" text, "Cud_Address1" text, "Cud_Address2" text, "Cud_Postcode" text, "Cud_City" text) AS $$
    SELECT customerdeliveryaddressid, deliveryaddresscd, d.customerid, cud_name1, cud_name2, cud_address1, cud_address2, cud_postcode, cud_city
    FROM b2b.deliveryaddress d WHERE d.customerid = uspdeliveryaddress_get.customerid ORDER BY deliveryaddresscd;
$$ LANGUAGE sql;

-- Catalog. Customer id 0 is the anonymous visitor of the iframe pages; every customer sees the whole
-- assortment, and a project narrows it to the project's articles.

-- The lists are comma-separated ids with a trailing comma; project 0 stands for all articles.
CREATE FUNCTION b2b.list_ids(list text) RETURNS integer[] AS $$
    SELECT coalesce(array_agg(item::integer), '{}') FROM unnest(string_to_array(list, ',')) item WHERE item ~ '^\s*\d+\s*$';
$$ LANGUAGE sql IMMUTABLE;

CREATE FUNCTION b2b.uspbrand_get(customerid integer)
RETURNS TABLE ("BrandID" integer, "BrandTitle" text) AS $$
    SELECT b.brandid, b.brandtitle FROM b2b.brand b
    WHERE EXISTS (SELECT 1 FROM b2b.article a WHERE a.brandid = b.brandid) ORDER BY b.brandtitle;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.usparticlegroup_get(customerid integer, articlegroupid integer DEFAULT NULL)
RETURNS SETOF refcursor AS $$
DECLARE
    groups refcursor;
    translations refcursor;
BEGIN
    OPEN groups FOR
        SELECT g.articlegroupid AS "ArticleGroupId", g.articlegroupcode AS "ArticleGroupCode" FROM b2b.articlegroup g
        WHERE usparticlegroup_get.articlegroupid IS NULL OR g.articlegroupid = usparticlegroup_get.articlegroupid
        ORDER BY g.articlegroupid;
    RETURN NEXT groups;
    OPEN translations FOR
        SELECT t.articlegroupid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description" FROM b2b.articlegrouptranslation t
        WHERE usparticlegroup_get.articlegroupid IS NULL OR t.articlegroupid = usparticlegroup_get.articlegroupid;
    RETURN NEXT translations;
END;
$$ LANGUAGE plpgsql;

CREATE FUNCTION b2b.usparticle_search(customerid integer, articlegroupid integer DEFAULT NULL, brandlist text DEFAULT NULL, projectlist text DEFAULT NULL)
RETURNS TABLE ("ArticleID" integer) AS $$
    SELECT a.articleid FROM b2b.article a
    WHERE (usparticle_search.articlegroupid IS NULL OR a.articlegroupid = usparticle_search.articlegroupid)
      AND (cardinality(b2b.list_ids(brandlist)) = 0 OR a.brandid = ANY (b2b.list_ids(brandlist)))
      AND (cardinality(b2b.list_ids(projectlist)) = 0 OR 0 = ANY (b2b.list_ids(projectlist))
           OR EXISTS (SELECT 1 FROM b2b.customerprojectarticle p
                      WHERE p.articleid = a.articleid AND p.customerprojectid = ANY (b2b.list_ids(projectlist))))
    ORDER BY a.articlecd;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.usparticle_autocomplete(customerid integer, articlecode text)
RETURNS TABLE ("ArticleID" integer, "ArticleCD" text) AS $$
    SELECT a.articleid, a.articlecd FROM b2b.article a
    WHERE a.articlecd ILIKE '%' || replace(replace(replace(articlecode, '\', '\\'), '%', '\%'), '_', '\_') || '%'
    ORDER BY a.articlecd LIMIT 20;
$$ LANGUAGE sql;

-- The article columns of uspArticle_Get and uspOrderItem_Get; the text of the first chosen project
-- stands in for the general text.
CREATE FUNCTION b2b.article_rows(ids b2b.idlist[], projectlist text)
RETURNS TABLE ("ArticleID" integer, "ArticleCD" text, "Composition" text, "Model" text, "Color" text, "ArticleImage" text,
               "B2btypeID" integer, "generalText" text, "Info" text, "BrandID" integer, "BrandTitle" text) AS $$
    SELECT a.articleid, a.articlecd, a.composition, a.model, a.color, a.articleimage, a.b2btypeid,
           coalesce((SELECT p.generaltext FROM b2b.customerprojectarticle p
                     WHERE p.articleid = a.articleid AND p.customerprojectid = (b2b.list_ids(projectlist))[1]), a.generaltext),
           a.info, b.brandid, b.brandtitle
    FROM unnest(ids) i
    JOIN b2b.article a ON a.articleid = i.id
    JOIN b2b.brand b ON b.brandid = a.brandid
    ORDER BY i.sequence;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.usparticle_get(idlist b2b.idlist[], customerid integer, brandlist text DEFAULT NULL, projectlist text DEFAULT NULL)
RETURNS SETOF refcursor AS $$
DECLARE
    ids integer[] := ARRAY(SELECT i.id FROM unnest(idlist) i);
    articles refcursor;
    translations refcursor;
    sizes refcursor;
    norms refcursor;
    normtranslations refcursor;
    scopes refcursor;
    scopetranslations refcursor;
    types refcursor;
BEGIN
    OPEN articles FOR SELECT * FROM b2b.article_rows(idlist, projectlist);
    RETURN NEXT articles;
    OPEN translations FOR
        SELECT t.articleid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description", t.subtitle AS "SubTitle"
        FROM b2b.articletranslation t WHERE t.articleid = ANY (ids);
    RETURN NEXT translations;
    OPEN sizes FOR
        SELECT s.articlesizeid AS "articleSizeId", s.articleid AS "articleId", s.inventory, s.price, s.sizename AS "sizeName", s.sequence
        FROM b2b.articlesize s WHERE s.articleid = ANY (ids) ORDER BY s.articleid, s.sequence;
    RETURN NEXT sizes;
    OPEN norms FOR
        SELECT an.articleid AS "ArticleId", n.normid AS "NormId", n.normcd AS "NormCD"
        FROM b2b.articlenorm an JOIN b2b.norm n ON n.normid = an.normid WHERE an.articleid = ANY (ids) ORDER BY n.normcd;
    RETURN NEXT norms;
    OPEN normtranslations FOR
        SELECT t.normid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description" FROM b2b.normtranslation t
        WHERE t.normid IN (SELECT normid FROM b2b.articlenorm WHERE articleid = ANY (ids));
    RETURN NEXT normtranslations;
    OPEN scopes FOR
        SELECT ap.articleid AS "ArticleId", s.scopeid AS "ScopeId", s.scopecd AS "ScopeCD"
        FROM b2b.articlescope ap JOIN b2b.scope s ON s.scopeid = ap.scopeid WHERE ap.articleid = ANY (ids) ORDER BY s.scopecd;
    RETURN NEXT scopes;
    OPEN scopetranslations FOR
        SELECT t.scopeid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description" FROM b2b.scopetranslation t
        WHERE t.scopeid IN (SELECT scopeid FROM b2b.articlescope WHERE articleid = ANY (ids));
    RETURN NEXT scopetranslations;
    OPEN types FOR
        SELECT t.b2btypeid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description" FROM b2b.b2btypetranslation t
        WHERE t.b2btypeid IN (SELECT b2btypeid FROM b2b.article WHERE articleid = ANY (ids));
    RETURN NEXT types;
END;
$$ LANGUAGE plpgsql;

-- Images

CREATE FUNCTION b2b.uspimage_get(imagetype integer, entityid integer)
RETURNS TABLE ("ImageBlob" bytea) AS $$
    SELECT i.imageblob FROM b2b.image i WHERE i.imagetype = uspimage_get.imagetype AND i.entityid = uspimage_get.entityid;
$$ LANGUAGE sql;

-- The stored copy of that size (resized true), else the original (resized false).
CREATE FUNCTION b2b.uspwebimage_get(imagewidth integer, imageheight integer, imagetype integer, entityid integer)
RETURNS TABLE ("ImageBlob" bytea, "resized" boolean) AS $$
    SELECT w.imageblob, true FROM b2b.webimage w
    WHERE w.imagewidth = uspwebimage_get.imagewidth AND w.imageheight = uspwebimage_get.imageheight
      AND w.imagetype = uspwebimage_get.imagetype AND w.entityid = uspwebimage_get.entityid
    UNION ALL
    SELECT i.imageblob, false FROM b2b.image i
    WHERE i.imagetype = uspwebimage_get.imagetype AND i.entityid = uspwebimage_get.entityid
    ORDER BY 2 DESC LIMIT 1;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspwebimage_insert(imagewidth integer, imageheight integer, imagetype integer, entityid integer, imageblob bytea)
RETURNS void AS $$
    INSERT INTO b2b.webimage (imagewidth, imageheight, imagetype, entityid, imageblob)
    VALUES (imagewidth, imageheight, imagetype, entityid, imageblob)
    ON CONFLICT (imagewidth, imageheight, imagetype, entityid) DO UPDATE SET imageblob = EXCLUDED.imageblob;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.uspwebimage_clean()
RETURNS void AS $$
    DELETE FROM b2b.webimage;
$$ LANGUAGE sql;

-- Orders

-- The order columns Domain.WebOrder reads.
CREATE TYPE b2b.weborder AS ("B2BOrderID" integer, "CustomerLoginId" integer, "CustomerID" integer, "CustomerDeliveryaddressID" integer,
                             "B2B_Processed" boolean, "Odr_OrderNR" text, "UpdatedAt" timestamp, "TotalPrice" numeric, "DiscountPrice" numeric,
                             "Reference" text);

CREATE FUNCTION b2b.usporder_get(orderid integer DEFAULT NULL, customerloginid integer DEFAULT NULL, processed boolean DEFAULT NULL, deleted boolean DEFAULT NULL)
RETURNS SETOF b2b.weborder AS $$
    SELECT o.b2borderid, o.customerloginid, o.customerid, o.customerdeliveryaddressid, o.b2b_processed, o.odr_ordernr,
           o.updatedat, o.totalprice, o.discountprice, o.reference
    FROM b2b.b2border o
    WHERE (usporder_get.orderid IS NULL OR o.b2borderid = usporder_get.orderid)
      AND (usporder_get.customerloginid IS NULL OR o.customerloginid = usporder_get.customerloginid)
      AND (usporder_get.processed IS NULL OR o.b2b_processed = usporder_get.processed)
      AND (usporder_get.deleted IS NULL OR o.deleted = usporder_get.deleted)
    ORDER BY o.updatedat DESC, o.b2borderid DESC;
$$ LANGUAGE sql;

-- The customer's open order (not placed, not deleted), made when there is none.
CREATE FUNCTION b2b.usporder_getcurrent(customerloginid integer)
RETURNS SETOF b2b.weborder AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM b2b.usporder_get(NULL, usporder_getcurrent.customerloginid, false, false)) THEN
        INSERT INTO b2b.b2border (customerloginid, customerid)
        SELECT l.customerloginid, l.customerid FROM b2b.customerlogin l WHERE l.customerloginid = usporder_getcurrent.customerloginid;
    END IF;
    RETURN QUERY SELECT * FROM b2b.usporder_get(NULL, usporder_getcurrent.customerloginid, false, false) LIMIT 1;
END;
$$ LANGUAGE plpgsql;

-- Id 0 adds an order.
CREATE FUNCTION b2b.usporder_save(INOUT orderid integer, customerloginid integer, customerid integer, customerdeliveryaddressid integer,
                                  processed boolean, deleted boolean) AS $$
BEGIN
    IF orderid = 0 THEN
        INSERT INTO b2b.b2border (customerloginid, customerid, customerdeliveryaddressid, b2b_processed, deleted)
        VALUES (customerloginid, customerid, nullif(customerdeliveryaddressid, 0), processed, deleted)
        RETURNING b2borderid INTO orderid;
    ELSE
        UPDATE b2b.b2border o
        SET customerloginid = usporder_save.customerloginid, customerid = usporder_save.customerid,
            customerdeliveryaddressid = nullif(usporder_save.customerdeliveryaddressid, 0),
            b2b_processed = usporder_save.processed, deleted = usporder_save.deleted, updatedat = localtimestamp
        WHERE o.b2borderid = usporder_save.orderid;
    END IF;
END;
$$ LANGUAGE plpgsql;

-- Places the order: its number, reference and file, the totals with the customer's discount.
CREATE FUNCTION b2b.usporder_create(b2borderid integer, INOUT orderid integer, INOUT ordernr text, reference text, orderfilepath text) AS $$
DECLARE
    total numeric(18, 2);
BEGIN
    SELECT coalesce(sum(l.bol_quantity * l.bol_retailprice), 0) INTO total FROM b2b.b2borderline l WHERE l.b2borderid = usporder_create.b2borderid;
    UPDATE b2b.b2border o
    SET odr_ordernr = 'B2B' || lpad(o.b2borderid::text, 6, '0'),
        reference = usporder_create.reference,
        orderfilepath = nullif(usporder_create.orderfilepath, ''),
        totalprice = total,
        discountprice = round(total * c.discount / 100, 2),
        b2b_processed = true,
        updatedat = localtimestamp
    FROM b2b.customer c
    WHERE o.b2borderid = usporder_create.b2borderid AND c.customerid = o.customerid
    RETURNING o.b2borderid, o.odr_ordernr INTO orderid, ordernr;
    IF orderid IS NULL THEN
        RAISE EXCEPTION 'Order % does not exist', usporder_create.b2borderid;
    END IF;
END;
$$ LANGUAGE plpgsql;

-- Adds the sizes with a quantity to the order, under the project (none for 0).
CREATE FUNCTION b2b.usporderitem_save(orderid integer, articleid integer, sizelist b2b.sizeitemlist[], includelogo boolean,
                                      customerprojectid integer DEFAULT NULL)
RETURNS void AS $$
DECLARE
    item b2b.sizeitemlist;
    project integer := nullif(customerprojectid, 0);
BEGIN
    FOREACH item IN ARRAY sizelist LOOP
        CONTINUE WHEN coalesce(item.quantity, 0) <= 0;
        UPDATE b2b.b2borderline l
        SET bol_quantity = l.bol_quantity + item.quantity, bol_retailprice = item.price, includelogo = usporderitem_save.includelogo
        WHERE l.b2borderid = orderid AND l.articlesizeid = item.sizearticleid AND l.customerprojectid IS NOT DISTINCT FROM project;
        IF NOT FOUND THEN
            INSERT INTO b2b.b2borderline (b2borderid, articleid, articlesizeid, bol_retailprice, bol_quantity, includelogo, customerprojectid)
            VALUES (orderid, articleid, item.sizearticleid, item.price, item.quantity, includelogo, project);
        END IF;
    END LOOP;
    UPDATE b2b.b2border o SET updatedat = localtimestamp WHERE o.b2borderid = orderid;
END;
$$ LANGUAGE plpgsql;

CREATE FUNCTION b2b.usporderitem_delete(orderid integer, articleid integer)
RETURNS void AS $$
    DELETE FROM b2b.b2borderline l WHERE l.b2borderid = orderid AND l.articleid = usporderitem_delete.articleid;
$$ LANGUAGE sql;

CREATE FUNCTION b2b.usporderitem_get(orderid integer)
RETURNS SETOF refcursor AS $$
DECLARE
    ids b2b.idlist[] := ARRAY(SELECT (a.articleid, (row_number() OVER (ORDER BY min(l.b2borderlineid)))::integer)::b2b.idlist
                              FROM b2b.b2borderline l JOIN b2b.article a ON a.articleid = l.articleid
                              WHERE l.b2borderid = orderid GROUP BY a.articleid);
    lines refcursor;
    articles refcursor;
    translations refcursor;
BEGIN
    OPEN lines FOR
        SELECT l.b2borderlineid AS "B2BOrderlineID", l.b2borderid AS "B2BOrderID", l.articleid AS "ArticleID", l.articlesizeid AS "ArticleSizeID",
               s.sizename AS "SizeCD", l.bol_retailprice AS "Bol_RetailPrice", l.bol_quantity AS "Bol_Quantity", l.includelogo AS "IncludeLogo",
               l.customerprojectid AS "CustomerProjectId"
        FROM b2b.b2borderline l JOIN b2b.articlesize s ON s.articlesizeid = l.articlesizeid
        WHERE l.b2borderid = orderid ORDER BY l.b2borderlineid;
    RETURN NEXT lines;
    OPEN articles FOR SELECT * FROM b2b.article_rows(ids, NULL);
    RETURN NEXT articles;
    OPEN translations FOR
        SELECT t.articleid AS "Id", t.languagecode AS "LanguageCode", t.description AS "Description", t.subtitle AS "SubTitle"
        FROM b2b.articletranslation t WHERE t.articleid IN (SELECT i.id FROM unnest(ids) i);
    RETURN NEXT translations;
END;
$$ LANGUAGE plpgsql;

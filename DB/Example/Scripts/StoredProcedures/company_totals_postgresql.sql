CREATE FUNCTION company_{0}_totals() RETURNS text AS $$
    SELECT 'Company {0}, created ' || now()::text
$$ LANGUAGE sql;

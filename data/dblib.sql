CREATE TABLE dblib (en TEXT, cn TEXT, m_s_en TEXT, m_s_cn TEXT, isOK INTEGER);
INSERT INTO dblib VALUES ('I like apples.', '我喜欢苹果。', '*/PRP like/VBP */NNS ./.', '<XLMT=0>喜欢<XLMT=1>。', 2);
INSERT INTO dblib VALUES ('We eat bananas.', '我们吃香蕉。', '*/PRP eat/VBP */NNS ./.', '<XLMT=0>吃<XLMT=1>。', 2);
INSERT INTO dblib VALUES ('We read a book.', '我们读一本书。', '*/PRP read/VBP a/DT */NN ./.', '<XLMT=0>读一本<XLMT=1>。', 1);
INSERT INTO dblib VALUES ('They eat apples.', '', '*/PRP eat/VBP */NNS ./.', '', 2);
INSERT INTO dblib VALUES ('How are you?', '你好吗？', 'How/WRB are/VBP you/PRP ?/?', '你好吗？', 2);
